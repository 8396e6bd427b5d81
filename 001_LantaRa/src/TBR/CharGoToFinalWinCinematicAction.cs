using UnityEngine;

namespace TBR
{
    /// <summary>
    /// The end of the final win cinematic: the game goes back to the main menu.
    /// </summary>
    public class CharGoToFinalWinCinematicAction : MonoBehaviour
    {
        #region Variables
        [SerializeField]
        private GameManager m_oGameManager;
        #endregion

        #region Methods
        public void FinishCinematic()
        {
            m_oGameManager.BackToMenu();
        }
        #endregion
    }
}
