using UnityEngine;

namespace TBR
{
    /// <summary>
    /// An effect that plays around the tramp.
    /// </summary>
    public class TriggerFXByTramp : MonoBehaviour
    {
        #region Methods
        public void PlayFX()
        {
        }

        public void StopFX()
        {
        }
        #endregion
    }
}
