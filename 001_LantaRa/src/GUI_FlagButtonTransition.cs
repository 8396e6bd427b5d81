/*
 * Button fade whose background blends between the transparent flag color and the half-transparent
 * flag highlight instead of the background palette. Each override runs the base version first and
 * then overwrites the background.
 */
using UnityEngine;

public class GUI_FlagButtonTransition : GUI_ButtonTransition {

   protected override void UpdateColors () {
      base.UpdateColors ();

      if (m_iBackground != null) {
         m_iBackground.color = GUI_ButtonColors.Flag;
      }
   }

   protected override void FadeOn () {
      base.FadeOn ();
      if (m_iBackground != null) {
         m_iBackground.color = Color.Lerp (GUI_ButtonColors.Flag, GUI_ButtonColors.FlagHighlight, m_fNormalizedTime);
      }
   }

   protected override void FadeOff () {
      base.FadeOff ();
      if (m_iBackground != null) {
         m_iBackground.color = Color.Lerp (GUI_ButtonColors.FlagHighlight, GUI_ButtonColors.Flag, m_fNormalizedTime);
      }
   }
}
