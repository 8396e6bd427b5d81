using UnityEngine;

namespace TBR
{
    /// <summary>
    /// The tramp's shared state data: what it is about to interact with.
    /// </summary>
    public class FSMTrampData : FSMCharData
    {
        #region Variables
        /// <summary>
        /// The key the tramp is at; null when none.
        /// </summary>
        public Key m_oKey;
        /// <summary>
        /// The power unlock the tramp goes to; null when none.
        /// </summary>
        public PowerUnlock m_oPowerUnlock;
        /// <summary>
        /// The portal the tramp goes into; null when none.
        /// </summary>
        public Portal m_oTargetPortal;
        public bool m_bFinalWin;
        #endregion
    }
}
