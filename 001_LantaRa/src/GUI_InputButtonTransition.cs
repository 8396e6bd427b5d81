/*
 * Button transition with a selected state. While selected, fades are suppressed, and resting
 * colors set only the background, to the highlight or normal color according to the selection.
 * UpdateColorsForInteractable still reaches the base interactable-based coloring.
 */
using UnityEngine;

public class GUI_InputButtonTransition : GUI_ButtonTransition {

   bool m_bSelected = false;

   protected override void FadeOn () {
      if (!m_bSelected) {
         base.FadeOn ();
      }
   }

   protected override void FadeOff () {
      if (!m_bSelected) {
         base.FadeOff ();
      }
   }

   public void UpdateColorsForInteractable () {
      base.UpdateColors ();
   }

   protected override void UpdateColors () {
      if (m_iBackground != null) {
         m_iBackground.color = m_bSelected ? GUI_ButtonColors.BackgroundHighlight : GUI_ButtonColors.Background;
      }
   }

   public bool Selected {
      get {
         return m_bSelected;
      }
      set {
         m_bSelected = value;
         UpdateColors ();
      }
   }
}
