/*
 * A map spawn point that joystick navigation can select. m_bInList records whether it is in the
 * navigation list, so each of MapNavigator's repeated add and remove calls takes effect only once.
 */
using UnityEngine;

public class MapSpawnPointSelectable : IngameUISelectable 
{
    [SerializeField]
    private MapNavigator m_oMapNavigator;

    private bool m_bInList = false;

    private bool m_bEnabledForSelection = false;

    public bool Selectable
    {
        get { return m_bEnabledForSelection; }
    }

    public override void SetSelected(bool bSelected)
    {
        base.SetSelected(bSelected);

        if (bSelected)
        {
            // Forwards the selection to the map navigator with this point's RectTransform.
            m_oMapNavigator.SelectedSpawnPoint(gameObject.GetComponent<RectTransform>());
        }
    }

    public override void ShowAndActivate()
    {
        base.ShowAndActivate();

        m_bEnabledForSelection = true;
        // Counted as listed once shown, so a following AddToList does not add it again.
        m_bInList = true;
    }

    public override void Hide()
    {
        base.Hide();
        m_bEnabledForSelection = false;
        m_bInList = false;
    }

    public void RemoveFromList()
    {
        if (m_bInList)
        {
            JoystickNavigation.RemoveSelectableGameObject(this);
            m_bInList = false;
        }
    }

    public void AddToList()
    {
        if (!m_bInList)
        {
            JoystickNavigation.AddSelectableGameObject(this);
            m_bInList = true;
        }
    }
}
