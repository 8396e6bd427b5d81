using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The end of a level. The tramp that reaches it (a trigger collider on it) ends the level (GameManager's EndLevel);
/// the game finished, the next level in the game's order (Statistics) loads.
/// </summary>
public class LevelEnd : BaseComponent
{
    #region Variables
    [SerializeField]
    private Statistics m_oStats = null;
    #endregion

    #region Unity Methods
    private void OnTriggerEnter(Collider oOther)
    {
        if (oOther.transform.IsChildOf(TrampTransform))
        {
            InputSystem.DeactivateInput();
            GameManager.EndLevel();
        }
    }
    #endregion

    #region Delegate Functions
    protected override void GameFinished()
    {
        GameManager.LoadLevel(m_oStats.NextLevel(SceneManager.GetActiveScene().name));
    }
    #endregion
}
