using UnityEngine;

namespace TBR
{
    /// <summary>
    /// An effect that plays around the tramp.
    /// </summary>
    public class TriggerFXByTramp : MonoBehaviour
    {
        #region Variables
        [SerializeField]
        private ParticleSystem m_oFX;
        #endregion

        #region Methods
        public void PlayFX()
        {
            m_oFX.Play();
        }

        public void StopFX()
        {
            m_oFX.Stop();
        }
        #endregion
    }
}
