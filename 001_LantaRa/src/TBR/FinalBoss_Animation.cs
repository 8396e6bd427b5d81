/*
 * Opens the final boss's door by setting one trigger on its Animator, whose transitions decide
 * what then plays.
 */
using UnityEngine;

namespace TBR
{
    /// <summary>
    /// The final boss's animations.
    /// </summary>
    public class FinalBoss_Animation : MonoBehaviour
    {
        #region Variables
        /// <summary>
        /// Must match the Animator's trigger parameter name exactly.
        /// </summary>
        private const string mk_sOpenDoor = "OpenDoor";

        [SerializeField]
        private Animator m_oAnimator;
        #endregion

        #region Methods
        public void OpenDoor()
        {
            m_oAnimator.SetTrigger(mk_sOpenDoor);
        }
        #endregion
    }
}
