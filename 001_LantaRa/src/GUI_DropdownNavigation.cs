/*
 * Navigation node for a Dropdown that tracks the items of its open list. Items register into an
 * array sized from the option count, the first registered item gets the pad selection, and the
 * scrollbar follows the selected item. CloseDropdown returns the selection to the dropdown and
 * restores the tooltip.
 */
using UnityEngine;
using UnityEngine.UI;
using LantaRa;

public class GUI_DropdownNavigation : GUI_ButtonNavigation
{
	#region Serialized Fields

	[SerializeField]
	private JoystickNavigation m_oJoystickNavigation;

	#endregion

	#region Private Fields

	private Dropdown m_oMyDropdown;
	private Scrollbar m_oMyScrollbar;
	private GUI_DropdownItemNavigation[] m_aoDropdownItem;
	private int m_iDropdownItemIndex;
	private bool m_bOpen;

	#endregion

	#region Public Methods

	protected override void Awake()
	{
		base.Awake();

		m_oMyDropdown = GetComponent<Dropdown>();

		SetupDropdownItems(m_oMyDropdown.options.Count, false);
	}
	
	/// <summary>
	/// Awake sizes the array from the options. Callers that change the options pass bForce so the
	/// array is resized. The array must hold every item that registers, or the store in
	/// AddDropdownItemNavigation goes out of range.
	/// </summary>
	public void SetupDropdownItems(int iLength, bool bForce)
	{
		if(m_aoDropdownItem == null || bForce)
		{
			m_aoDropdownItem = new GUI_DropdownItemNavigation[iLength];
		}
	}

	public override bool IsInteractable()
	{
		return m_oMyDropdown.IsInteractable();
	}

	public void SetDown(GUI_ButtonNavigation oDown)
	{
		m_oJoystickNavigation.SetMenuFirstSelectedObject(oDown, oDown.transform.position, true);
		m_iDropdownItemIndex = 0;
		m_bOpen = true;
		Singleton<ToolTip>.Instance.ForcedHide();
	}

	public void AddDropdownItemNavigation(GUI_DropdownItemNavigation oItem)
	{
		m_aoDropdownItem[m_iDropdownItemIndex] = oItem;

		if(m_iDropdownItemIndex == 0)
		{
			SelectDropdownItem(oItem);
		}

		m_iDropdownItemIndex++;
	}

	public void SelectDropdownItem(GUI_DropdownItemNavigation oItem)
	{
		// Only scrolls when the mouse cursor is hidden, meaning pad navigation. Scrollbar value 1
		// is the top: item i of n maps to 1 - i/(n-1); a single item is the top.
		if(!Cursor.visible)
		{
			bool bFound = false;

			for(int i = 0; i < m_aoDropdownItem.Length && !bFound; i++)
			{
				if(m_aoDropdownItem[i] == oItem)
				{
					bFound = true;
					// With 5 items, item 2 gives 1 - 2/4 = 0.5.
					MyScrollbar.value = m_aoDropdownItem.Length > 1 ? 1.0f - ((float)i / (float)(m_aoDropdownItem.Length - 1)) : 1.0f;
				}
			}
		}
	}

	public void CloseDropdown()
	{
		// Acts only after SetDown opened the list, so a second close does nothing.
		if(m_bOpen)
		{
			m_bOpen = false;
			m_oJoystickNavigation.SetMenuFirstSelectedObject(this, transform.position, true);
			Singleton<ToolTip>.Instance.ShowIfActive();
		}
	}

	#endregion

	#region Private Properties

	protected Scrollbar MyScrollbar
	{
		get
		{
			// A destroyed scrollbar compares equal to null under Unity's equality, so it is looked
			// up again among active children.
			if(m_oMyScrollbar == null)
			{
				m_oMyScrollbar = GetComponentInChildren<Scrollbar>(false);
			}
			
			return m_oMyScrollbar;
		}
	}

	#endregion
}
