/*
 * Lists the sun for joystick navigation while it is shown and selectable. Selectable means
 * unobstructed on the camera ray, or unable to rotate. ShowAndActivate puts an unobstructed sun
 * first in the list, Update then adds or removes it, and Hide removes it and deactivates it.
 * Selecting it clears the sun's current target.
 */
using UnityEngine;

public class SunSelectable : IGOSelectable
{
    [SerializeField]
    private LayerMask m_lmRayCollisionLayerMask;

    protected override void Start()
    {
        base.Start();

        m_bUseSelectionTextureOffset = true;
        m_fSelectedTextureOffsetX = 0.75f;
    }

    public override bool CanBeSelected()
    {
        return IsSunVisible() || !m_oSun.SunCanRotate;
    }

    private bool IsSunVisible()
    {
        Vector3 v3ScreenPos = Camera.main.WorldToScreenPoint(m_oSun.transform.position);
        Ray oRay = Camera.main.ScreenPointToRay(v3ScreenPos);
        RaycastHit oRaycastHit;

        // Same 300-unit, layer-masked ray test as the moon: any hit makes the sun count as
        // covered.
        if (Physics.Raycast(oRay, out oRaycastHit, 300f, m_lmRayCollisionLayerMask))
        {
            return false;
        }

        return true;
    }

    protected void Update()
    {
        // The shown sun is listed while it can be selected: covered, only while it cannot rotate.
        if (m_bActive && !m_bSelected)
        {
            if (m_oSun.IsVisible && CanBeSelected())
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
        if (GPManager.IsPowerOwned(EPower.CELESTIAL))
            base.GodModeStarted();
    }

    protected override void GodModeFinished()
    {
        if (GPManager.IsPowerOwned(EPower.CELESTIAL))
            base.GodModeFinished();
    }

    protected override void ShowSelected()
    {
        base.ShowSelected();
        // Selecting the sun itself leaves no sun target current.
        m_oSun.SetCurrentTarget(null);
    }

    public void ShowAndActivate()
    {
        if (m_bDebug)
        {
            Debug.Log("SUN ShowAndActivate");
        }

        SetActive(true);

        // A covered sun is not put first here. Update may append it later if CanBeSelected allows.
        if (IsSunVisible())
        {
            ShowInternal(true);
        }
    }

    private void ShowInternal(bool bAsFirst)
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

    public void Hide()
    {
        // Only an active selectable is removed from the list before deactivation.
        if (m_bActive)
        {
            DeactivateInternal();
        }

        SetActive(false);
    }
}
