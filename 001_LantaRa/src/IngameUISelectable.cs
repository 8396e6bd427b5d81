using UnityEngine;

/// <summary>
/// Base of the in-game UI objects that the gamepad navigation selects (the map's spawn points).
/// Shown, it joins the gamepad navigation's selectables; hidden, it leaves them.
/// </summary>
public class IngameUISelectable : BaseComponent
{
    #region Variables
    /// <summary>
    /// Shown while the gamepad may select this (may stay null).
    /// </summary>
    [SerializeField]
    private GameObject m_oActiveGraphic;

    /// <summary>
    /// Shown while selected (may stay null).
    /// </summary>
    [SerializeField]
    private GameObject m_oSelectedGraphic;
    #endregion

    #region Methods
    public virtual void SetSelected(bool bSelected)
    {
        if (m_oSelectedGraphic != null)
        {
            m_oSelectedGraphic.SetActive(bSelected);
        }
    }

    public virtual void ShowAndActivate()
    {
        if (m_oActiveGraphic != null)
        {
            m_oActiveGraphic.SetActive(true);
        }

        JoystickNavigation.AddSelectableGameObject(this);
    }

    public virtual void Hide()
    {
        SetSelected(false);

        if (m_oActiveGraphic != null)
        {
            m_oActiveGraphic.SetActive(false);
        }

        JoystickNavigation.RemoveSelectableGameObject(this);
    }
    #endregion
}
