/*
 * Navigation node for one item of an open Dropdown. At Start it copies the Toggle's up and down
 * links into the base fields and registers itself with the parent GUI_DropdownNavigation.
 */
using UnityEngine.UI;

public class GUI_DropdownItemNavigation : GUI_ButtonNavigation
{
	private Toggle m_oMyToggle;
	private GUI_DropdownNavigation m_oGUI_DropdownNavigation;

	protected override void Awake()
	{
		base.Awake();
		m_oMyToggle = GetComponent<Toggle>();
	}

	protected void Start()
	{
		if(m_oMyToggle.navigation.selectOnDown != null)
		{
			m_oNextButtonDown = m_oMyToggle.navigation.selectOnDown.GetComponent<GUI_DropdownItemNavigation>();
		}

		if(m_oMyToggle.navigation.selectOnUp != null)
		{
			m_oNextButtonUp = m_oMyToggle.navigation.selectOnUp.GetComponent<GUI_DropdownItemNavigation>();
		}

		m_oGUI_DropdownNavigation = GetComponentInParent<GUI_DropdownNavigation>();

		// An item with no upper neighbour counts as the first: SetDown moves the selection to it
		// and resets the registration index to 0.
		if(m_oNextButtonUp == null)
		{
			m_oGUI_DropdownNavigation.SetDown(this);
		}

		m_oGUI_DropdownNavigation.AddDropdownItemNavigation(this);
	}

	public override bool IsInteractable()
	{
		return m_oMyToggle.IsInteractable();
	}
}
