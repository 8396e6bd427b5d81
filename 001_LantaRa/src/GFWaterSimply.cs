using UnityEngine;

/// <summary>
/// A pool of water whose surface (this transform's height) rises with the rain and with what flows
/// in, and falls with what flows out.
/// </summary>
public class GFWaterSimply : MonoBehaviour
{
    #region Variables
    private float m_fRainIncreaseLimit = float.MinValue;
    #endregion

    #region Methods
    /// <summary>
    /// Raises the surface by fAmount; rain (bFromRain) raises it no higher than the rain limit, and
    /// never lowers a surface that already stands above it.
    /// </summary>
    public void IncrementWaterVolume(float fAmount, bool bFromRain)
    {
        Vector3 v3Position = transform.position;
        float fHeight = v3Position.y + fAmount;

        if (bFromRain && m_fRainIncreaseLimit != float.MinValue)
        {
            fHeight = Mathf.Min(fHeight, Mathf.Max(v3Position.y, m_fRainIncreaseLimit));
        }

        v3Position.y = fHeight;
        transform.position = v3Position;
    }

    public void DecrementWaterVolume(float fAmount)
    {
        Vector3 v3Position = transform.position;
        v3Position.y -= fAmount;
        transform.position = v3Position;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Height above which the rain no longer raises the surface; float.MinValue for no limit.
    /// </summary>
    public float RainIncreaseLimit
    {
        set { m_fRainIncreaseLimit = value; }
    }
    #endregion
}
