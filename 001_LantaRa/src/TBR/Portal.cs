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

        /// <summary>
        /// Where the tramp stands to go in.
        /// </summary>
        [SerializeField]
        private Transform m_oPointToReach;
        #endregion

        #region Methods
        /// <summary>
        /// A portal can be used while it is switched on and leads somewhere.
        /// </summary>
        public bool CanBeUsed()
        {
            return enabled && gameObject.activeInHierarchy && m_oDestinationPortal != null;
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
            get { return m_oPointToReach.position; }
        }
        #endregion
    }
}
