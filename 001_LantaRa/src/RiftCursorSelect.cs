/*
 * Cursor selection gated on the rift power being available. Each overridden method, including
 * OnEnable and Update, calls its base version only when m_oRiftPower.Available is true, checked
 * anew on every call.
 */
using UnityEngine;

public class RiftCursorSelect : CursorSelect {

   [SerializeField]
   RiftPower m_oRiftPower = null;

   protected override void OnEnable () {
      if (m_oRiftPower.Available) {
         base.OnEnable ();
      }
   }

   protected override void Update () {
      if (m_oRiftPower.Available) {
         base.Update ();
      }
   }
   
   public override void Enter () {
      if (m_oRiftPower.Available) {
         base.Enter ();
      }
   }

   public override void Exit () {
      if (m_oRiftPower.Available) {
         base.Exit ();
      }
   }

   protected override void Over () {
      if (m_oRiftPower.Available) {
         base.Over ();
      }
   }

   public override void Down () {
      if (m_oRiftPower.Available) {
         base.Down ();
      }
   }

   public override void  Up () {
      if (m_oRiftPower.Available) {
         base.Up ();
      }
   }
}
