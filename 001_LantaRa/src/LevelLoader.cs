using UnityEngine;

/// <summary>
/// Loads a level scene.
/// </summary>
public class LevelLoader : MonoBehaviour
{
    #region Methods
    /// <summary>
    /// Loads the scene of that name.
    /// </summary>
    public void LoadMidLevel(string sLevel)
    {
    }
    #endregion
}
