using UnityEngine;
using LantaRa;

/// <summary>
/// Knows which god powers the player owns and hands out the power objects.
/// </summary>
public class GPowerManager : MonoBehaviour
{
    #region Variables
    [SerializeField]
    private EarthRotatePower m_oEarthRotatePower;

    [SerializeField]
    private RiftPower m_oRiftPower;
    #endregion

    #region Methods
    /// <summary>
    /// A power is owned once its mask is saved as ACTIVE (the main menu reads the same keys).
    /// </summary>
    public bool IsPowerOwned(EPower ePower)
    {
        return SaveLoad.GetInt(Savenames.GodPowerPrefix + ePower, 0) == (int)EMask.ACTIVE;
    }
    #endregion

    #region Properties
    public EarthRotatePower EarthRotatePower
    {
        get { return m_oEarthRotatePower; }
    }

    public RiftPower RiftPower
    {
        get { return m_oRiftPower; }
    }
    #endregion
}
