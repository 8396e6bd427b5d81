using UnityEngine;

namespace TBR
{
    /// <summary>
    /// A character's state machine, which hands the move and jump commands to the current state.
    /// </summary>
    public class FSMCharController : FSMController
    {
        #region Internal types
        public delegate void FSMCharControllerMoveEvent(Vector3 vPosition);
        public delegate void FSMCharControllerJumpEvent(JumpDirection eDirection);

        public enum JumpDirection
        {
            UP,
            LEFT,
            RIGHT
        }
        #endregion
    }
}
