using System;
using UnityEngine;

/// <summary>
/// Base of the in-game objects that the god-state cursor or the gamepad selects and presses (sun,
/// moon, rift, sun target, sun/moon switch): selection, highlight, press and visibility.
/// </summary>
public class IGOSelectable : BaseComponent
{
    #region Events
    public event Action OnSelectedAndPressed;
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
    protected bool m_bUseSelectionTextureOffset;
    protected float mk_fSelectedTextureOffsetX;
    #endregion

    #region Monobehaviour events
    protected virtual void OnBecameVisible()
    {
    }

    protected virtual void OnBecameInvisible()
    {
    }
    #endregion

    #region Methods
    public virtual bool CanBeSelected()
    {
        return false;
    }

    public virtual void SetSelected(bool bSelected)
    {
    }

    protected void SetActive(bool bActive)
    {
    }

    protected void ShowBaseSelection()
    {
    }

    protected virtual void HideBaseSelection()
    {
    }

    protected virtual void ShowSelected()
    {
    }

    protected void HideSelected()
    {
    }

    public virtual void StartPressed()
    {
    }

    public virtual void StopPressed()
    {
    }

    /// <summary>
    /// Called when the gamepad navigation goes back to its normal list of selectables.
    /// </summary>
    protected virtual void NormalListActivated()
    {
    }
    #endregion
}
