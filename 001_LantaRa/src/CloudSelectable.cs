using UnityEngine;

/// <summary>
/// A cloud as the gamepad selects it: the rain power takes the selected cloud at the next press.
/// </summary>
public class CloudSelectable : IGOSelectable
{
    [SerializeField]
    private Cloud m_oMyCloud;

    [SerializeField]
    private RainPower m_oRainPower;

    protected override void GodModeStarted()
    {
        if (m_oRainPower.Available)
            base.GodModeStarted();
    }

    public override void SetSelected(bool bSelected)
    {
        base.SetSelected(bSelected);

        if (m_bSelected)
        {
            m_oRainPower.SetCursorCloud(m_oMyCloud);
        }
        else
        {
            m_oRainPower.ResetCursorCloud(m_oMyCloud);
        }
    }
}
