using UnityEngine;

namespace TBR
{
    /// <summary>
    /// Base of a platform that moves (boulders).
    /// </summary>
    public class MovingPlatform : GameComponent
    {
        #region Variables
        protected Transform m_oTransform;
        #endregion
    }
}
