/*
 * Single on-screen tooltip box that follows the pointer. Show sets the text and places the box
 * beside the mouse when the cursor is visible, or beside the input manager's pointer position when
 * it is hidden; it does nothing if no InputManager is found. While shown, Update repositions the
 * box every frame, flipping it to the pointer's left on the right half of the screen and shifting
 * it vertically to stay on screen. ForcedHide and ShowIfActive hide or restore the graphics while
 * keeping the shown state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using LantaRa;
using LantaRa.InputSystem;
using InControl;

using UnityEngine.UI;

public class ToolTip : Singleton <ToolTip> {

   [SerializeField]
   Image m_oImage = null;

   [SerializeField]
   Text m_oText = null;

   [SerializeField]
   CanvasScaler m_oCanvasScaler = null;

   InputManager m_oInputManager;
   bool m_bShowed = false;
   bool m_bForceHide = false;
   RectTransform m_oRctTransform;
   Vector2 m_vPixelPositionRatio = Vector2.one;
   Vector3 m_vOffset = Vector3.zero;

   readonly Vector2 m_vOriginalPivot = new Vector2 (0, 0.5f);
   readonly Vector2 m_vOppositeSidePivot = new Vector2 (1, 0.5f);
   readonly Vector2 m_vLimitOffset = new Vector2 (10,10);

   void Start () {
      m_oRctTransform = GetComponent<RectTransform> ();
      Hide ();

      // Screen pixels per reference unit (a 1920 width against a 1280 reference gives 1.5), used
      // to scale the rect's height into pixels.
      m_vPixelPositionRatio.x = Screen.width / m_oCanvasScaler.referenceResolution.x;
      m_vPixelPositionRatio.y = Screen.height / m_oCanvasScaler.referenceResolution.y;
   }

   void Update () {
      if (m_bShowed) {
         Vector3 l_vPos = GetPosBasedOnCursorVisibilityAndInput ();
         m_oRctTransform.pivot = l_vPos.x > Screen.width / 2f ? m_vOppositeSidePivot : m_vOriginalPivot;

         // For example, pointer y 1050 with half height 40 gives a top of 1100 including the
         // 10-pixel margin, which is past a 1080 screen, so the offset becomes -20.
         float l_fHeight = m_oRctTransform.rect.height / 2 * m_vPixelPositionRatio.y;
         float l_fPos = l_fHeight + l_vPos.y + m_vLimitOffset.y;

         m_vOffset = Vector3.zero;
         m_vOffset.x = l_vPos.x > Screen.width / 2f ? -m_vLimitOffset.x : m_vLimitOffset.x;

         // Pushes the box down by the overflow past the top edge; the lower branch lifts it by the
         // amount its bottom edge lies below zero.
         if (l_fPos > Screen.height) {
            m_vOffset.y = Screen.height - l_fPos;
         } else if (l_vPos.y - l_fHeight - m_vLimitOffset.y < 0) {
            m_vOffset.y = l_fHeight + m_vLimitOffset.y - l_vPos.y;
         }

         m_oRctTransform.position = new Vector2 (l_vPos.x + m_vOffset.x, l_vPos.y + m_vOffset.y);
      }
   }

   public void Show (string sText) {

      // Hide clears this reference, so each Show after a Hide searches again.
      if (m_oInputManager == null) {
         m_oInputManager = FindObjectOfType<InputManager> ();
      }

      if (m_oInputManager != null) {
         if (!m_bForceHide) {
            m_oImage.enabled = true;
            m_oText.enabled = true;
         }

         // Vertical offset is not recomputed here and keeps its value from the last Update.
         m_oRctTransform.pivot = m_vOriginalPivot;

         Vector3 l_vPos = GetPosBasedOnCursorVisibilityAndInput ();
         m_vOffset.x = l_vPos.x > Screen.width / 2f ? -m_vLimitOffset.x : m_vLimitOffset.x;
         m_oRctTransform.position = new Vector2 (l_vPos.x + m_vOffset.x, l_vPos.y + m_vOffset.y);
         m_oRctTransform.pivot = l_vPos.x > Screen.width / 2f ? m_vOppositeSidePivot : m_vOriginalPivot;

         m_oText.text = sText;

         m_bShowed = true;
      }
   }

   public void Hide () {
      m_oImage.enabled = false;
      m_oText.enabled = false;
      m_bShowed = false;

      if (m_oInputManager != null) {
         m_oInputManager = null;
      }
   }

   public void ForcedHide () {
      m_bForceHide = true;

      if (m_bShowed) {
         m_oImage.enabled = false;
         m_oText.enabled = false;
      }
   }

   public void ShowIfActive () {
      m_bForceHide = false;

      if (m_bShowed) {
         m_oImage.enabled = true;
         m_oText.enabled = true;
      }
   }

   Vector3 GetPosBasedOnCursorVisibilityAndInput () {
      if (Cursor.visible) {
         return Input.mousePosition;
      } else {
         PointerEventData l_oEventData;
         m_oInputManager.GetPointerEventData (0, out l_oEventData);
         return l_oEventData.position;
      }
   }
}
