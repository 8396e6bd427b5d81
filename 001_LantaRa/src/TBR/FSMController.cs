using UnityEngine;

namespace TBR
{
    /// <summary>
    /// A state machine driven by the Animator's states (MecanimState tells it their enter and exit).
    /// </summary>
    public class FSMController : MonoBehaviour
    {
        #region Methods
        public void MecanimStateEnter(string sState)
        {
        }

        public void MecanimStateExit(string sState)
        {
        }
        #endregion
    }
}
