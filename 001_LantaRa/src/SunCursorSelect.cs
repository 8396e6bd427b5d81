/*
 * Cursor selection that is active only while the sun is visible. Each overridden method, including
 * OnEnable and Update, calls its base version only when m_oSun.IsVisible is true and otherwise
 * does nothing.
 */
using UnityEngine;

public class SunCursorSelect : CursorSelect {

   [SerializeField]
   Sun m_oSun = null;

   protected override void OnEnable () {
      if (m_oSun.IsVisible) {
         base.OnEnable ();
      }
   }

   protected override void Update () {
      if (m_oSun.IsVisible) {
         base.Update ();
      }
   }
   
   public override void Enter () {
      if (m_oSun.IsVisible) {
         base.Enter ();
      }
   }

   public override void Exit () {
      if (m_oSun.IsVisible) {
         base.Exit ();
      }
   }

   protected override void Over () {
      if (m_oSun.IsVisible) {
         base.Over ();
      }
   }

   public override void Down () {
      if (m_oSun.IsVisible) {
         base.Down ();
      }
   }

   public override void  Up () {
      if (m_oSun.IsVisible) {
         base.Up ();
      }
   }
}
