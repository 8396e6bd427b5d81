using UnityEngine;

namespace TBR
{
    /// <summary>
    /// Data that a character's states share.
    /// </summary>
    public class FSMCharData
    {
        #region Variables
        /// <summary>
        /// Where the last move or jump order points.
        /// </summary>
        public Vector3 m_v3PointToReach;
        /// <summary>
        /// True while the character walks to m_v3PointToReach.
        /// </summary>
        public bool m_bMoving;
        /// <summary>
        /// True when the virtual stick drives the character.
        /// </summary>
        public bool m_bUsingVS;
        public Vector3 m_v3VSDirection;
        /// <summary>
        /// An order given while standing, which the walk state carries out as it comes in.
        /// </summary>
        public bool m_bMovePending;
        public bool m_bJumpPending;
        public FSMCharController.JumpDirection m_eJumpDirection;
        #endregion
    }
}
