using UnityEngine;

/// <summary>
/// A rain cloud that the rain power grabs, drags and releases. A released cloud goes back to where
/// it started once the delay of its release has passed, unless it is grabbed again first.
/// </summary>
public class Cloud : MonoBehaviour
{
    #region Variables
    private Vector3 m_v3StartPosition;

    /// <summary>
    /// Seconds left before the released cloud goes back; negative while held or at its place.
    /// </summary>
    private float m_fTimeBeforeReset = -1f;
    #endregion

    #region Monobehaviour events
    void Start()
    {
        m_v3StartPosition = transform.position;
    }

    void Update()
    {
        if (m_fTimeBeforeReset >= 0f)
        {
            m_fTimeBeforeReset -= Time.deltaTime;
            if (m_fTimeBeforeReset < 0f)
            {
                transform.position = m_v3StartPosition;
            }
        }
    }
    #endregion

    #region Methods
    public void Selected()
    {
        m_fTimeBeforeReset = -1f;
    }

    public void Deselect(float fResetDelay)
    {
        m_fTimeBeforeReset = fResetDelay;
    }

    /// <summary>
    /// Moves the grabbed cloud to the position.
    /// </summary>
    public void UpdatePosition(Vector3 v3Position)
    {
        transform.position = v3Position;
    }
    #endregion
}
