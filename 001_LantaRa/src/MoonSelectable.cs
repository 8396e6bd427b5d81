/*
 * Keeps the moon in joystick navigation only while the moon is shown and no collider in the given
 * layers lies on the camera ray toward it. The check runs each frame while the selectable is
 * active and unselected. The god mode hooks pass to the base only when the celestial power is
 * owned.
 */
using UnityEngine;

public class MoonSelectable : IGOSelectable 
{
    [SerializeField]
    private Moon m_oMoon;

    [SerializeField]
    private LayerMask m_lmRayCollisionLayerMask;

    protected void Update()
    {
        // A selected moon is left as it is, so it stays listed even if it becomes covered.
        if (m_bActive && !m_bSelected)
		{
            if (m_oMoon.IsVisible && IsMoonVisible())
            {
                if (!m_bVisible)
                {
                    ShowInternal(false);
                }
            }
            else if (m_bVisible)
            {
                DeactivateInternal();
            }
        }
	}

    protected override void GodModeStarted()
    {
        if(GPManager.IsPowerOwned(EPower.CELESTIAL))
            base.GodModeStarted();
    }

    protected override void GodModeFinished()
    {
        if (GPManager.IsPowerOwned(EPower.CELESTIAL))
            base.GodModeFinished();
    }

	public override bool CanBeSelected ()
	{
		return IsMoonVisible();
	}


    private bool IsMoonVisible()
    {
        Vector3 v3ScreenPos = Camera.main.WorldToScreenPoint(m_oMoon.transform.position);
        Ray oRay = Camera.main.ScreenPointToRay(v3ScreenPos);
        RaycastHit oRaycastHit;

        // The ray runs from the camera through the moon's screen point, and any collider in the
        // mask within 300 units counts as blocking.
        if (Physics.Raycast(oRay, out oRaycastHit, 300f, m_lmRayCollisionLayerMask))
        {
            return false;
        }
        
        return true;
    }


    private void ShowInternal( bool bAsFirst )
    {
        m_bVisible = true;

        ShowBaseSelection();

        if (bAsFirst)
        {
            JoystickNavigation.AddSelectableGameObjectAsFirst(this);
        }
        else
        {
            JoystickNavigation.AddSelectableGameObject(this);
        }

        if (m_bSelected)
        {
            ShowSelected();
        }
    }

    private void DeactivateInternal()
    {
 
        m_bVisible = false;
        // The selection is dropped together with the list entry.
        m_bSelected = false;

        JoystickNavigation.RemoveSelectableGameObject(this);

        HideSelected();
        HideBaseSelection();
    }
}
