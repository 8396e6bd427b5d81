/*
 * A joystick-selectable rift that joins god mode selection only while the rift power is available.
 * When selected, it points the rift power's cursor at its rift.
 */
using UnityEngine;

public class RiftSelectable : IGOSelectable 
{
    [SerializeField]
    private Rift m_oMyRift;

    protected override void GodModeStarted()
    {
        if (GPManager.RiftPower.Available)
            base.GodModeStarted();
    }

    public override void SetSelected(bool bSelected)
    {
        base.SetSelected(bSelected);

        // Read after the base call, so it follows the state the base settles on.
        if (m_bSelected)
        {
            GPManager.RiftPower.SetCursorRift(m_oMyRift);
        }
        else
        {
            GPManager.RiftPower.ResetCursorRift(m_oMyRift);
        }

    }
}
