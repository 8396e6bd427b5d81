/*
 * Gives a Dropdown a timed highlight fade that blends its own image between two inspector colors,
 * with a fixed inactive color when it is not interactable. Down plays a click sound through
 * AudioManager and then requests the highlight. Update advances the timer, normalizes it to 0–1
 * and calls FadeOn or FadeOff; reversing direction mid-fade mirrors the elapsed time. Highlight
 * changes are skipped while the mouse is the active input and the cursor is hidden, and an input
 * manager found by lookup is cleared again on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LantaRa;
using LantaRa.InputSystem;
using InControl;

public class GUI_DropdownTransition : MonoBehaviour {
   [SerializeField]
   InputManager m_oInputManager = null;

   [SerializeField]
   protected Dropdown m_kDropdown = null;

   [SerializeField]
   Color m_colDropdown;

   [SerializeField]
   Color m_colDropdownHighlight;

   /// <summary>
   /// Not serialized, so unlike the other two colors it cannot be set in the inspector.
   /// </summary>
   Color m_colDropdownInactive = new Color (0f, 0.28f, 0.34f);

   protected float m_fNormalizedTime;
   float m_fTimeElapsed = 0;
   bool m_bFadeOn = false;
   bool m_bFadeOff = false;
   float m_fFadeTime = 0.1f;
   bool m_bWasNull = false;

   [SerializeField]
   string m_sOnClickSound = "sfx_gui_click";

   protected virtual void Awake () {
      // Falls back to a Dropdown on the same object and logs a warning so the missing assignment
      // shows up.
      if (m_kDropdown == null) {
         m_kDropdown = GetComponent<Dropdown> ();
         Debug.LogWarning ("Button is not assigned");
      }

      m_bFadeOn = false;
      m_bFadeOff = false;
      m_fTimeElapsed = 0;
   }

   protected virtual void Start () {
      UpdateColors ();
   }

   protected virtual void OnEnable () {
      UpdateColors ();
   }

   protected virtual void OnDisable () {
      if (m_bWasNull) {
         m_oInputManager = null;
         m_bWasNull = false;
      }
   }

   protected virtual void UpdateColors () {
      if (m_kDropdown != null) {
         m_kDropdown.image.color = m_kDropdown.interactable ? m_colDropdown : m_colDropdownInactive;
      }

   }

   /// <summary>
   /// The sound plays before the highlight checks, so it plays even when the highlight is refused.
   /// </summary>
   public void Down () {
      OnClick ();
      HighLightOn ();
   }

   public void HighLightOn () {
      if (IsCursorNotVisibleAndMouseInput ()) {
         return;
      }

      if (m_bFadeOn || !m_kDropdown.interactable) {
         return;
      }

      m_bFadeOn = true;
      m_bFadeOff = false;

      // For example, 0.04 s into a 0.1 s fade-off becomes 0.06 s into the fade-on, which keeps the
      // color continuous.
      if (m_fTimeElapsed > 0) {
         m_fTimeElapsed = m_fFadeTime - m_fTimeElapsed;
      }
   }

   public  void HighLightOff () {
      if (IsCursorNotVisibleAndMouseInput ()) {
         return;
      }

      if (m_bFadeOff || !m_kDropdown.interactable) {
         return;
      }

      m_bFadeOff = true;
      m_bFadeOn = false;

      if (m_fTimeElapsed > 0) {
         m_fTimeElapsed = m_fFadeTime - m_fTimeElapsed;
      }
   }

   void Update () {
      if (!m_bFadeOff && !m_bFadeOn) {
         return;
      }

      // Once progress reaches 1, the following frame resets the flags and the timer.
      if (m_fTimeElapsed < m_fFadeTime) {
         m_fTimeElapsed += Time.deltaTime;

         if (m_fTimeElapsed >= m_fFadeTime) {
            m_fTimeElapsed = m_fFadeTime;
         }

         m_fNormalizedTime = m_fTimeElapsed / m_fFadeTime;

         if (m_bFadeOn) {
            FadeOn ();
         } else {
            FadeOff ();
         }
      } else {
         m_bFadeOn = false;
         m_bFadeOff = false;
         m_fTimeElapsed = 0;
      }
   }

   protected virtual void FadeOn () {
      if (m_kDropdown != null) {
         m_kDropdown.image.color = Color.Lerp (m_colDropdown, m_colDropdownHighlight, m_fNormalizedTime);
      }
   }

   protected virtual void FadeOff () {
      if (m_kDropdown != null) {
         m_kDropdown.image.color = Color.Lerp (m_colDropdownHighlight, m_colDropdown, m_fNormalizedTime);
      }
   }


   bool IsMouseInput () {
      if (m_oInputManager == null) {
         m_oInputManager = FindObjectOfType<InputManager> ();
         m_bWasNull = true;
      }
      return m_oInputManager.GetCurrentInputControllerProcessed () == eInputController.MOUSE;
   }

   bool IsCursorNotVisibleAndMouseInput () {
      if (m_oInputManager == null) {
         m_oInputManager = FindObjectOfType<InputManager> ();
         m_bWasNull = true;
      }
      return !Cursor.visible && m_oInputManager.GetCurrentInputControllerProcessed () == eInputController.MOUSE;
   }

   protected virtual void OnClick () {
      AudioManager.PlaySound (m_sOnClickSound, transform.position);
   }
}
