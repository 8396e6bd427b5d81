using UnityEngine;

/// <summary>
/// Moves the level camera after the tramp.
/// </summary>
public class Camera_Manager : MonoBehaviour
{
    #region Methods
    /// <summary>
    /// Puts the camera at once where it follows the given position, with no smoothing.
    /// </summary>
    public void ForceCameraPosition(Vector3 v3Position)
    {
    }
    #endregion
}
