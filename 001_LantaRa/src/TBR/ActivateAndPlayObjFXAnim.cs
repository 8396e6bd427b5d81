using UnityEngine;

namespace TBR
{
    /// <summary>
    /// Switches on an effect object and plays its animation.
    /// </summary>
    public class ActivateAndPlayObjFXAnim : MonoBehaviour
    {
        #region Methods
        public void Play()
        {
        }
        #endregion
    }
}
