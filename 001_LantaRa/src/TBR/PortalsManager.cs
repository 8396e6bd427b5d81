using UnityEngine;

namespace TBR
{
    /// <summary>
    /// Knows the level's portals.
    /// </summary>
    public class PortalsManager : MonoBehaviour
    {
        #region Variables
        [SerializeField]
        private Portal[] m_aoPortals;
        #endregion

        #region Methods
        /// <summary>
        /// The usable portal whose collider holds the point (its depth left aside); null when none.
        /// </summary>
        public Portal GetPortalValidInPoint(Vector3 v3Point)
        {
            for (int i = 0; i < m_aoPortals.Length; i++)
            {
                Bounds oBounds = m_aoPortals[i].GetComponent<Collider>().bounds;
                v3Point.z = oBounds.center.z;
                if (m_aoPortals[i].CanBeUsed() && oBounds.Contains(v3Point))
                {
                    return m_aoPortals[i];
                }
            }
            return null;
        }
        #endregion
    }
}
