using UnityEngine;

/// <summary>
/// Movement of a world piece that starts when it is activated: a floatable terrain piece bobs
/// about its place.
/// </summary>
public class BaseMovement : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Farthest offset from the start place.
    /// </summary>
    [SerializeField]
    private Vector3 m_v3Amplitude = new Vector3(0f, 0.2f, 0f);

    /// <summary>
    /// Seconds of one bob.
    /// </summary>
    [SerializeField]
    private float m_fPeriod = 2f;

    private bool m_bActive;
    private Vector3 m_v3StartPosition;
    private float m_fTime;
    #endregion

    #region Unity Methods
    private void Update()
    {
        if (m_bActive)
        {
            m_fTime += Time.deltaTime;
            transform.position = m_v3StartPosition + m_v3Amplitude * Mathf.Sin(m_fTime * 2f * Mathf.PI / m_fPeriod);
        }
    }
    #endregion

    #region Methods
    public void Activate()
    {
        m_bActive = true;
        m_v3StartPosition = transform.position;
        m_fTime = 0f;
    }
    #endregion
}
