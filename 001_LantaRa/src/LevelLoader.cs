using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a level scene.
/// </summary>
public class LevelLoader : MonoBehaviour
{
    #region Methods
    /// <summary>
    /// Loads the scene of that name through the scene manager.
    /// </summary>
    public void LoadMidLevel(string sLevel)
    {
        SceneManager.LoadScene(sLevel);
    }
    #endregion
}
