using UnityEngine;

namespace TBR
{
    /// <summary>
    /// The character's walk state: walks to a point or after the virtual stick, jumps, and lands.
    /// </summary>
    public class CharStateWalk : FSMCharState
    {
        #region Variables
        /// <summary>
        /// Distance on x within which a point counts as reached.
        /// </summary>
        [SerializeField]
        protected float m_fMinDistanceForMove;

        [SerializeField]
        protected CharGravity m_oCharGravity;

        private Vector3 m_v3PointToReach;
        #endregion

        #region Methods
        /// <summary>
        /// Starts walking to PointToReach.
        /// </summary>
        protected void InternalGoToPoint()
        {
        }

        protected virtual void MoveCommand(Vector3 vPosition)
        {
        }

        protected virtual void JumpCommand(FSMCharController.JumpDirection eDirection)
        {
        }

        /// <summary>
        /// Called when something ahead stops the character; fCorrectX puts it back out.
        /// </summary>
        protected virtual void InternalForwardCollision(float fCorrectX)
        {
        }

        protected virtual void PlayGroundedSound()
        {
        }

        protected virtual void PlayEnterInWaterSound()
        {
        }

        /// <summary>
        /// Called when the point is reached.
        /// </summary>
        protected virtual void MovingFinished()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// True while the virtual stick drives the walk.
        /// </summary>
        protected bool UsingVS
        {
            get { return false; }
        }

        /// <summary>
        /// The virtual stick's direction.
        /// </summary>
        protected Vector3 VSDirection
        {
            get { return Vector3.zero; }
        }

        /// <summary>
        /// Where the walk goes.
        /// </summary>
        protected Vector3 PointToReach
        {
            get { return m_v3PointToReach; }
            set { m_v3PointToReach = value; }
        }

        /// <summary>
        /// Height of the character when it last stood on the ground.
        /// </summary>
        protected float LastGroundedHeight
        {
            get { return 0f; }
        }
        #endregion
    }
}
