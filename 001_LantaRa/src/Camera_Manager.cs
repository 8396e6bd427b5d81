using UnityEngine;

/// <summary>
/// Moves the level camera after the tramp.
/// </summary>
public class Camera_Manager : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Where the camera stands from the position it looks at.
    /// </summary>
    [SerializeField]
    private Vector3 m_v3Offset = new Vector3(0f, 0f, -10f);
    #endregion

    #region Methods
    /// <summary>
    /// Puts the camera at once where it follows the given position, with no smoothing.
    /// </summary>
    public void ForceCameraPosition(Vector3 v3Position)
    {
        transform.position = v3Position + m_v3Offset;
    }
    #endregion
}
