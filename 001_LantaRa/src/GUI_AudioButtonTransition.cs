/*
 * Follows the inherited button fade with one more image, which jumps straight to the final border
 * color instead of blending.
 */
using UnityEngine;

public class GUI_AudioButtonTransition : GUI_ButtonTransition {


   [SerializeField]
   UnityEngine.UI.Image m_iOff = null;

   protected override void FadeOn () {
      base.FadeOn ();
      m_iOff.color = GUI_ButtonColors.BorderHighlight;
   }

   protected override void FadeOff () {
      base.FadeOff ();
      m_iOff.color = GUI_ButtonColors.Border;
   }
}
