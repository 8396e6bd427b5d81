/*
 * Base clickable GUI element that registers OnClick on a Unity Button and plays a click sound;
 * subclasses override the virtual hooks.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_Button : MonoBehaviour 
{
	#region Serialized Fields

	[SerializeField]
	protected Button m_kButton;

	[SerializeField]
	private string m_sOnClickSound = "sfx_gui_click";

	#endregion

	#region Public Methods 

	protected virtual void Awake()
	{
		if(m_kButton == null)
		{
			m_kButton = GetComponent<Button>();
			Debug.LogWarning("Button is not assigned");
		}

		m_kButton.onClick.AddListener(OnClick);
	}

	protected virtual void Start()
	{
		
	}

	protected virtual void OnEnable()
	{
		
	}

	/// <summary>
	/// Overrides should call base to keep the click sound.
	/// </summary>
	protected virtual void OnClick()
	{
		AudioManager.PlaySound(m_sOnClickSound, gameObject.transform.position);
	}

	#endregion
}
