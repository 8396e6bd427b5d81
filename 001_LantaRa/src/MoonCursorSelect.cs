/*
 * Cursor selection that is active only while the moon is visible. Each overridden method,
 * including OnEnable and Update, calls its base version only when m_oMoon.IsVisible is true and
 * otherwise does nothing.
 */
using UnityEngine;

public class MoonCursorSelect : CursorSelect {

   [SerializeField]
   Moon m_oMoon = null;

   protected override void OnEnable () {
      if (m_oMoon.IsVisible) {
         base.OnEnable ();
      }
   }

   protected override void Update () {
      if (m_oMoon.IsVisible) {
         base.Update ();
      }
   }
   
   public override void Enter () {
      if (m_oMoon.IsVisible) {
         base.Enter ();
      }
   }

   public override void Exit () {
      if (m_oMoon.IsVisible) {
         base.Exit ();
      }
   }

   protected override void Over () {
      if (m_oMoon.IsVisible) {
         base.Over ();
      }
   }

   public override void Down () {
      if (m_oMoon.IsVisible) {
         base.Down ();
      }
   }

   public override void  Up () {
      if (m_oMoon.IsVisible) {
         base.Up ();
      }
   }
}
