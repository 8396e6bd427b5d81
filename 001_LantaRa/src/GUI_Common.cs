/*
 * Holds the scene's GUI_Advice reference, set in the inspector, and exposes it read-only.
 */
using UnityEngine;

public class GUI_Common : MonoBehaviour 
{
	#region Serialized Fields

	[SerializeField]
	private GUI_Advice m_Advice;

	#endregion
	#region Public Methods

	private void Start () {
		
	}

	#endregion

	#region Properties

	public GUI_Advice Advice {
		get {
			return m_Advice;
		}
	}

	#endregion
}
