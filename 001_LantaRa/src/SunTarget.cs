/*
 * A selectable sun target that makes itself the sun's current target while its selection is shown,
 * clears that target when the base highlight hides, and forwards press start and stop to the sun.
 */
using UnityEngine;

public class SunTarget : IGOSelectable
{
    protected override void Start()
    {
        base.Start();

        m_bUseSelectionTextureOffset = false;
    }
    
    protected override void ShowSelected()
    {
        base.ShowSelected();
        // Passes the selection renderer's object, not this object.
        m_oSun.SetCurrentTarget( m_oSelectionRenderer.gameObject );
    }


    protected override void HideBaseSelection()
    {
        base.HideBaseSelection();

        m_oSun.SetCurrentTarget(null);
    }

    public override void StartPressed()
    {
        base.StartPressed();
        m_oSun.CurrentTargetPressed();
    }

    public override void StopPressed()
    {
        base.StopPressed();
        m_oSun.CurrentTargetReleased();
    }
}
