/*
 * Cursor selection gated on the god state. Each overridden method calls its base version only
 * while the state is available. Availability starts from a saved value equal to 1, or turns on the
 * first time the mask input reports interaction available. Once on, it stays on for this object's
 * lifetime and is not saved.
 */
using UnityEngine;

public class TrampCursorSelect : CursorSelect {

   [SerializeField]
   NewMaskInput m_oMaskInput = null;

   bool m_bGodStateAvailable = false;

   /// <summary>
   /// Unity calls OnEnable before Start, so the first OnEnable check relies only on the mask input.
   /// </summary>
   void Start () {
      m_bGodStateAvailable = LantaRa.SaveLoad.GetInt (Savenames.FirstMaskCatched, 0) == 1;
   }

   protected override void OnEnable () {
      if (GodStateAvailable) {
         base.OnEnable ();
      }
   }

   protected override void Update () {
      if (GodStateAvailable) {
         base.Update ();
      }
   }

   public override void Enter () {
      if (GodStateAvailable) {
         base.Enter ();
      }
   }

   public override void Exit () {
      if (GodStateAvailable) {
         base.Exit ();
      }
   }

   protected override void Over () {
      if (GodStateAvailable) {
         base.Over ();
      }
   }

   public override void Down () {
      if (GodStateAvailable) {
         base.Down ();
      }
   }

   public override void  Up () {
      if (GodStateAvailable) {
         base.Up ();
      }
   }

   bool GodStateAvailable {
      get {
         if (m_bGodStateAvailable) {
            return true;
         } else {
            if (m_oMaskInput.MaskInteractionAvailable) {
               m_bGodStateAvailable = true;
               return true;
            }

            return false;
         }
      }
   }
}
