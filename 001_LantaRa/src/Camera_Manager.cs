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

    [SerializeField]
    private Transform m_oTrampTransform;

    /// <summary>
    /// About the seconds the camera takes to catch up with the tramp.
    /// </summary>
    [SerializeField]
    private float m_fSmoothTime = 0.3f;

    private Vector3 m_v3Velocity;
    #endregion

    #region Unity Methods
    /// <summary>
    /// Follows the tramp each frame, smoothed.
    /// </summary>
    private void Update()
    {
        transform.position = Vector3.SmoothDamp(transform.position, m_oTrampTransform.position + m_v3Offset, ref m_v3Velocity, m_fSmoothTime);
    }
    #endregion

    #region Methods
    /// <summary>
    /// Puts the camera at once where it follows the given position, with no smoothing.
    /// </summary>
    public void ForceCameraPosition(Vector3 v3Position)
    {
        transform.position = v3Position + m_v3Offset;
        m_v3Velocity = Vector3.zero;
    }
    #endregion
}
