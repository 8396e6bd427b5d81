using UnityEngine;

/// <summary>
/// The mill that the rain turns: it turns while at least the rain power's number of clouds for rain
/// hang above it, each within the power's effect distance of the mill's axis.
/// </summary>
public class RainMillMove : MonoBehaviour
{
    #region Variables
    [SerializeField]
    private RainPower m_oRainPower;

    [SerializeField]
    private Cloud[] m_aoClouds;

    /// <summary>
    /// Degrees per second at full speed.
    /// </summary>
    [SerializeField]
    private float m_fTurnSpeed = 90f;

    [SerializeField]
    private Statistics m_oStats;

    private float m_fMoveRatio;
    #endregion

    #region Monobehaviour events
    void Update()
    {
        int iCloudsAbove = 0;
        for (int i = 0; i < m_aoClouds.Length; i++)
        {
            Vector3 v3Cloud = m_aoClouds[i].transform.position;
            if (v3Cloud.y > transform.position.y && Mathf.Abs(v3Cloud.x - transform.position.x) <= m_oRainPower.DistanceEffect)
            {
                iCloudsAbove++;
            }
        }

        m_fMoveRatio = iCloudsAbove >= m_oRainPower.NumCloudForRain ? 1f : 0f;
        transform.localRotation = transform.localRotation * Quaternion.Euler(0f, 0f, m_fTurnSpeed * m_fMoveRatio * Time.deltaTime);

        // The rain over the mill counts in the statistics, a second of rain as 1.
        if (m_fMoveRatio > 0f)
        {
            m_oStats.AddRain(m_fMoveRatio * Time.deltaTime);
        }
    }
    #endregion

    #region Properties
    /// <summary>
    /// How fast the mill turns, 0 to 1; 0 when it stands still.
    /// </summary>
    public float MoveRatio
    {
        get { return m_fMoveRatio; }
    }
    #endregion
}
