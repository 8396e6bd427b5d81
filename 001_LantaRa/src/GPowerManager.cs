using UnityEngine;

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
    public bool IsPowerOwned(EPower ePower)
    {
        return false;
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
