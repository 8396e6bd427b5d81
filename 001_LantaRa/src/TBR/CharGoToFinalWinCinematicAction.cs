using UnityEngine;

namespace TBR
{
    /// <summary>
    /// The end of the final win cinematic.
    /// </summary>
    public class CharGoToFinalWinCinematicAction : MonoBehaviour
    {
        #region Methods
        public void FinishCinematic()
        {
        }
        #endregion
    }
}
