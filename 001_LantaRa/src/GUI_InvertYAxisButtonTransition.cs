/*
 * Keeps an invert-Y option button and its toggle in step with the active joystick. On enable it
 * subscribes to joystick changes and applies the current joystick at once. With no joystick both
 * controls become non-interactable; otherwise the toggle shows whether the left stick's up
 * direction is inverted. Setting Inverted updates only the toggle, not the device.
 */
using UnityEngine;
using UnityEngine.UI;
using LantaRa.InputSystem;
using InControl;

public class GUI_InvertYAxisButtonTransition : GUI_ButtonTransition {

   [SerializeField]
   Toggle m_oToggle = null;

   [SerializeField]
   JoystickInputController m_oJoystickInputController = null;

   bool m_bInverted = false;

   protected override void OnEnable () {
      base.OnEnable ();
      m_oJoystickInputController.OnJoystickChanged += JoystickChanged;
      JoystickChanged (m_oJoystickInputController.CurrentActiveJoystick, false);
   }

   protected override void OnDisable () {
      base.OnDisable ();
      m_oJoystickInputController.OnJoystickChanged -= JoystickChanged;
   }

   void JoystickChanged (UnityInputDevice oDevice, bool bUnknowDevice) {
      if (oDevice != null) {
         m_kButton.interactable = true;
         m_oToggle.interactable = true;

         Inverted = m_oJoystickInputController.CurrentActiveJoystick.IsAxisInverted (InputControlType.LeftStickUp);

         // Recolors after changing interactable, because the resting colors depend on it.
         UpdateColors ();
      } else {
         m_kButton.interactable = false;
         m_oToggle.interactable = false;

         UpdateColors ();
      }
   }

   void UpdateToggle () {
      if (m_oToggle != null) {
         m_oToggle.isOn = m_bInverted;
      }
   }

   public bool Inverted {
      get {
         return m_bInverted;
      }
      set {
         m_bInverted = value;
         UpdateToggle ();
      }
   }
}
