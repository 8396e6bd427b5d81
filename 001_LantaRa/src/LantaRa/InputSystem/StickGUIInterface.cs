using UnityEngine;

namespace LantaRa.InputSystem
{
    /// <summary>
    /// The on-screen virtual stick.
    /// </summary>
    public class StickGUIInterface : MonoBehaviour
    {
        #region Methods
        public void EnableGUI()
        {
        }

        /// <summary>
        /// Shows the stick centred on the screen position.
        /// </summary>
        public void ShowVirtualStick(Vector3 v3Center)
        {
        }

        public void HideVirtualStick()
        {
        }

        /// <summary>
        /// Moves the stick's knob towards the screen position and gives the stick's direction.
        /// </summary>
        public Vector3 MoveVirtualStickGUI(Vector3 v3ScreenPosition)
        {
            return Vector3.zero;
        }
        #endregion
    }
}
