using UnityEngine;

namespace TBR
{
    /// <summary>
    /// Knows the level's portals.
    /// </summary>
    public class PortalsManager : MonoBehaviour
    {
        #region Methods
        /// <summary>
        /// The usable portal at the point; null when none.
        /// </summary>
        public Portal GetPortalValidInPoint(Vector3 v3Point)
        {
            return null;
        }
        #endregion
    }
}
