/*
 * Links GUI elements into a directional graph for pad navigation. Each element holds one neighbour
 * per direction, and GetNextButton walks the graph past elements that are inactive or not
 * interactable. Subclasses replace the interactable test for other selectables such as toggles and
 * dropdowns.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_ButtonNavigation : MonoBehaviour 
{
	#region Serialized Fields

	[SerializeField]
	protected GUI_ButtonNavigation m_oNextButtonUp;

	[SerializeField]
	protected GUI_ButtonNavigation m_oNextButtonDown;

	[SerializeField]
	protected GUI_ButtonNavigation m_oNextButtonLeft;

	[SerializeField]
	protected GUI_ButtonNavigation m_oNextButtonRight;

	[Header("G-CLUSTER")]

	[SerializeField]
	protected GUI_ButtonNavigation m_oGClusterNextButtonUp;

	[SerializeField]
	protected GUI_ButtonNavigation m_oGClusterNextButtonDown;

	[SerializeField]
	protected GUI_ButtonNavigation m_oGClusterNextButtonLeft;

	[SerializeField]
	protected GUI_ButtonNavigation m_oGClusterNextButtonRight;

	#endregion

	#region Private Fields 

	private Button m_oMyButton;

	#endregion

	#region Public Methods

	protected virtual void Awake()
	{
		m_oMyButton = gameObject.GetComponent<Button>();
	}

	/// <summary>
	/// Directions are 1 up, 2 down, 3 left and 4 right; any other value returns null. A null
	/// neighbour is returned as is, meaning no move. An unusable neighbour is skipped by asking it
	/// for its own neighbour in the same direction: if up leads to B, which is inactive, and B's up
	/// is C, which is active, the result is C.
	/// </summary>
	public GUI_ButtonNavigation GetNextButton(int iDirection)
	{
		switch (iDirection)
		{
			case 1 : 
			{
				if(NextButtonUp == null || (NextButtonUp.IsInteractable() && NextButtonUp.gameObject.activeInHierarchy))
				{
					return NextButtonUp;
				}
				else if(NextButtonUp != null)
				{
					if(!NextButtonUp.gameObject.activeInHierarchy || !NextButtonUp.IsInteractable())
					{
						return NextButtonUp.GetNextButton(iDirection);
					}
				}

				break;
			}
			case 2 : 
			{
				if(NextButtonDown == null || (NextButtonDown.IsInteractable() && NextButtonDown.gameObject.activeInHierarchy))
				{
					return NextButtonDown;
				}
				else if(NextButtonDown != null)
				{
					if(!NextButtonDown.gameObject.activeInHierarchy || !NextButtonDown.IsInteractable())
					{
						return NextButtonDown.GetNextButton(iDirection);
					}
				}
				
				break;
			}
			case 3 : 
			{
				if(NextButtonLeft == null || (NextButtonLeft.IsInteractable() && NextButtonLeft.gameObject.activeInHierarchy))
				{
					return NextButtonLeft;
				}
				else if(NextButtonLeft != null)
				{
					if(!NextButtonLeft.gameObject.activeInHierarchy || !NextButtonLeft.IsInteractable())
					{
						return NextButtonLeft.GetNextButton(iDirection);
					}
				}
				
				break;
			}
			case 4 : 
			{
				if(NextButtonRight == null || (NextButtonRight.IsInteractable() && NextButtonRight.gameObject.activeInHierarchy))
				{
					return NextButtonRight;
				}
				else if(NextButtonRight != null)
				{
					if(!NextButtonRight.gameObject.activeInHierarchy || !NextButtonRight.IsInteractable())
					{
						return NextButtonRight.GetNextButton(iDirection);
					}
				}
				
				break;
			}
		}

		return null;
	}

	/// <summary>
	/// Reads the Button cached in Awake, so it needs a Button on the same object unless a subclass
	/// overrides it.
	/// </summary>
	public virtual bool IsInteractable()
	{
		return m_oMyButton.IsInteractable();
	}

	#endregion
	
	#region Proprerties 

	/// <summary>
	/// Private accessors read by GetNextButton; subclasses write the protected fields directly.
	/// </summary>
	private GUI_ButtonNavigation NextButtonUp
	{
		get
		{
			return m_oNextButtonUp;
		}
	}

	private GUI_ButtonNavigation NextButtonDown
	{
		get
		{
			return m_oNextButtonDown;
		}
	}

	private GUI_ButtonNavigation NextButtonLeft
	{
		get
		{
			return m_oNextButtonLeft;
		}
	}

	private GUI_ButtonNavigation NextButtonRight
	{
		get
		{
			return m_oNextButtonRight;
		}
	}

	#endregion
}
