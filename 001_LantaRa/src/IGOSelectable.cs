using System;
using UnityEngine;

/// <summary>
/// Base of the in-game objects that the god-state cursor or the gamepad selects and presses (sun,
/// moon, rift, sun target, sun/moon switch): active in god mode, in the gamepad navigation's list
/// while visible, highlighted by its selection renderer, and told when pressed.
/// </summary>
public class IGOSelectable : BaseComponent
{
    #region Events
    public event Action OnSelectedAndPressed;
    public event Action OnSelectedAndReleased;
    #endregion

    #region Variables
    [SerializeField]
    protected Sun m_oSun;

    [SerializeField]
    protected Renderer m_oSelectionRenderer;

    [SerializeField]
    protected bool m_bDebug;

    protected bool m_bActive;
    protected bool m_bSelected;
    protected bool m_bVisible;

    /// <summary>
    /// True when the selected look is the selection texture moved by m_fSelectedTextureOffsetX.
    /// </summary>
    protected bool m_bUseSelectionTextureOffset;
    protected float m_fSelectedTextureOffsetX;
    #endregion

    #region Monobehaviour events
    protected virtual void OnBecameVisible()
    {
        m_bVisible = true;
    }

    protected virtual void OnBecameInvisible()
    {
        m_bVisible = false;
    }
    #endregion

    #region Delegate Functions
    /// <summary>
    /// Active for the god state; a visible object joins the navigation at once.
    /// </summary>
    protected override void GodModeStarted()
    {
        base.GodModeStarted();

        SetActive(true);
        if (m_bVisible)
        {
            ShowBaseSelection();
            JoystickNavigation.AddSelectableGameObject(this);
        }
    }

    protected override void GodModeFinished()
    {
        base.GodModeFinished();

        if (m_bActive)
        {
            JoystickNavigation.RemoveSelectableGameObject(this);
            m_bSelected = false;
            HideSelected();
            HideBaseSelection();
        }
        SetActive(false);
    }
    #endregion

    #region Methods
    /// <summary>
    /// True when the gamepad may select it now.
    /// </summary>
    public virtual bool CanBeSelected()
    {
        return m_bActive;
    }

    /// <summary>
    /// The gamepad navigation moves its selection onto (true) or off (false) this object.
    /// </summary>
    public virtual void SetSelected(bool bSelected)
    {
        m_bSelected = bSelected;
        if (m_bSelected)
        {
            ShowSelected();
        }
        else
        {
            HideSelected();
        }
    }

    protected void SetActive(bool bActive)
    {
        m_bActive = bActive;
    }

    protected void ShowBaseSelection()
    {
        if (m_oSelectionRenderer != null)
        {
            m_oSelectionRenderer.enabled = true;
        }
    }

    protected virtual void HideBaseSelection()
    {
        if (m_oSelectionRenderer != null)
        {
            m_oSelectionRenderer.enabled = false;
        }
    }

    protected virtual void ShowSelected()
    {
        SetSelectionTextureOffset(m_fSelectedTextureOffsetX);
    }

    protected void HideSelected()
    {
        SetSelectionTextureOffset(0f);
    }

    /// <summary>
    /// The selected object is pressed (the gamepad's action button goes down).
    /// </summary>
    public virtual void StartPressed()
    {
        if (OnSelectedAndPressed != null) OnSelectedAndPressed();
    }

    /// <summary>
    /// The press ends.
    /// </summary>
    public virtual void StopPressed()
    {
        if (OnSelectedAndReleased != null) OnSelectedAndReleased();
    }

    /// <summary>
    /// Called when the gamepad navigation goes back to its normal list of selectables.
    /// </summary>
    protected virtual void NormalListActivated()
    {
    }

    private void SetSelectionTextureOffset(float fOffsetX)
    {
        if (m_bUseSelectionTextureOffset && m_oSelectionRenderer != null)
        {
            Vector2 v2Offset = m_oSelectionRenderer.material.mainTextureOffset;
            v2Offset.x = fOffsetX;
            m_oSelectionRenderer.material.mainTextureOffset = v2Offset;
        }
    }
    #endregion
}
