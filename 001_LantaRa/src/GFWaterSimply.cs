using UnityEngine;

/// <summary>
/// A pool of water whose surface rises with the rain and with what flows in, and falls with what
/// flows out.
/// </summary>
public class GFWaterSimply : MonoBehaviour
{
    #region Variables
    private float m_fRainIncreaseLimit = float.MinValue;
    #endregion

    #region Methods
    public void IncrementWaterVolume(float fAmount, bool bFromRain)
    {
    }

    public void DecrementWaterVolume(float fAmount)
    {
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
