using UnityEngine;

namespace TBR
{
    /// <summary>
    /// Base of a platform that moves (boulders); the tramp standing on it becomes its child
    /// (CharGravity) and moves with it.
    /// </summary>
    public class MovingPlatform : GameComponent
    {
        #region Variables
        protected Transform m_oTransform;
        #endregion

        #region Unity Methods
        protected override void Awake()
        {
            base.Awake();
            m_oTransform = transform;
        }
        #endregion
    }
}
