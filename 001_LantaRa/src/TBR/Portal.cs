using UnityEngine;

namespace TBR
{
    /// <summary>
    /// A portal the tramp walks into to come out of its destination portal.
    /// </summary>
    public class Portal : MonoBehaviour
    {
        #region Variables
        [SerializeField]
        private Portal m_oDestinationPortal;
        #endregion

        #region Methods
        public bool CanBeUsed()
        {
            return false;
        }
        #endregion

        #region Properties
        public Portal DestinationPortal
        {
            get { return m_oDestinationPortal; }
        }

        /// <summary>
        /// Where the tramp walks to to go in.
        /// </summary>
        public Vector3 PointToReach
        {
            get { return Vector3.zero; }
        }
        #endregion
    }
}
