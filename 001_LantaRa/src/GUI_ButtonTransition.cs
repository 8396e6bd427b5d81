/*
 * Runs a short color fade on a button's background, border and icon when highlighting starts or
 * stops, and sets their resting colors from the shared palette according to whether the button is
 * interactable. HighLightOn and HighLightOff only set a direction flag and may mirror the elapsed
 * time. Update then advances the timer, stores 0–1 progress in m_fNormalizedTime and calls the
 * virtual FadeOn or FadeOff, which subclasses override to recolor more graphics. Highlight
 * requests are ignored while the mouse is the active input and the cursor is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using LantaRa;
using LantaRa.InputSystem;
using InControl;
using UnityEngine.EventSystems;

public class GUI_ButtonTransition : GUI_Button {

   [SerializeField]
   InputManager m_oInputManager = null;

   [SerializeField]
   protected Graphic m_iBackground = null;

   [SerializeField]
   protected Graphic m_iBorder = null;

   [SerializeField]
   protected Graphic m_iIcon = null;

   [SerializeField]
   bool m_bDebug = false;
   /// <summary>
   /// Fade progress from 0 to 1, set by Update before each FadeOn or FadeOff call; subclasses read
   /// it for their own lerps.
   /// </summary>
   protected float m_fNormalizedTime;
   float m_fTimeElapsed = 0;
   bool m_bFadeOn = false;
   bool m_bFadeOff = false;
   /// <summary>
   /// Fade duration in seconds, so a 0.05 s frame moves progress by half.
   /// </summary>
   float m_fFadeTime = 0.1f;

   /// <summary>
   /// Records that m_oInputManager came from FindObjectOfType rather than the inspector, so
   /// OnDisable clears only such a lookup and the next highlight call searches again.
   /// </summary>
   bool m_bWasNull = false;

   protected override void Awake () {
      base.Awake ();
      m_bFadeOn = false;
      m_bFadeOff = false;
      m_fTimeElapsed = 0;
   }

   protected override void Start () {
      base.Start ();
      UpdateColors ();
   }

   protected override void OnEnable () {
      base.OnEnable ();
      UpdateColors ();
   }

   protected virtual void OnDisable () {
      if (m_bWasNull) {
         m_oInputManager = null; 
         m_bWasNull = false;
      }
   }

   protected virtual void UpdateColors () {
      if (m_iBackground != null) {
         m_iBackground.color = m_kButton.interactable ? GUI_ButtonColors.Background : GUI_ButtonColors.BkgInactive;
      }

      if (m_iBorder != null) {
         m_iBorder.color = m_kButton.interactable ? GUI_ButtonColors.Border : GUI_ButtonColors.BorderInactive;
      }

      if (m_iIcon != null) {
         m_iIcon.color = m_kButton.interactable ? GUI_ButtonColors.Icon : GUI_ButtonColors.IconInactive;
      }
   }

   public void HighLightOn () {
      if (IsCursorNotVisibleAndMouseInput ()) {
         return;
      }

      if (m_bFadeOn || !m_kButton.interactable) {
         return;
      }

      m_bFadeOn = true;
      m_bFadeOff = false;

      // Reversing mid-fade mirrors the elapsed time so the color continues from where it is: 0.03
      // s into a 0.1 s fade-off, which is 70% highlight, becomes 0.07 s into the fade-on, also
      // 70%.
      if (m_fTimeElapsed > 0) {
         m_fTimeElapsed = m_fFadeTime - m_fTimeElapsed;
      }
   }

   public  void HighLightOff () {
      if (IsCursorNotVisibleAndMouseInput ()) {
         return;
      }

      if (m_bFadeOff || !m_kButton.interactable) {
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

      // Clamping makes the last step land exactly on progress 1; on the next frame the else branch
      // clears both flags and resets the timer, so Update idles.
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
      if (m_iBackground != null) {
         m_iBackground.color = Color.Lerp (GUI_ButtonColors.Background, GUI_ButtonColors.BackgroundHighlight, m_fNormalizedTime);
      }

      if (m_iBorder != null) {
         m_iBorder.color = Color.Lerp (GUI_ButtonColors.Border, GUI_ButtonColors.BorderHighlight, m_fNormalizedTime);
      }

      if (m_iIcon != null) {
         m_iIcon.color = Color.Lerp (GUI_ButtonColors.Icon, GUI_ButtonColors.IconHighlight, m_fNormalizedTime);
      }
   }

   protected virtual void FadeOff () {
      if (m_iBackground != null) {
         m_iBackground.color = Color.Lerp (GUI_ButtonColors.BackgroundHighlight, GUI_ButtonColors.Background, m_fNormalizedTime);
      }

      if (m_iBorder != null) {
         m_iBorder.color = Color.Lerp (GUI_ButtonColors.BorderHighlight, GUI_ButtonColors.Border, m_fNormalizedTime);
      }

      if (m_iIcon != null) {
         m_iIcon.color = Color.Lerp (GUI_ButtonColors.IconHighlight, GUI_ButtonColors.Icon, m_fNormalizedTime);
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
}
