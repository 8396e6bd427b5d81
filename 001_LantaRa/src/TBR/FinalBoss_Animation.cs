using UnityEngine;

namespace TBR
{
    /// <summary>
    /// The final boss's animations.
    /// </summary>
    public class FinalBoss_Animation : MonoBehaviour
    {
        #region Methods
        public void OpenDoor()
        {
        }
        #endregion
    }
}
