/*
 * Graphics options panel for resolution, fullscreen, antialiasing and quality. Awake loads the
 * saved values, maps them onto the dropdowns and fills the resolution list in reverse order of
 * Screen.resolutions. Close reads the dropdowns back and usually applies and saves everything.
 * When the resolution crosses a width of 1920 pixels, it first asks through GUI_Advice whether to
 * apply and quit. The dropdown-to-value mappings in Awake and Close must stay inverse to each
 * other.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUI_GraphicSettings : MonoBehaviour 
{
	#region Serialized Fields

	[SerializeField]
	private GUI_DropdownNavigation m_oResolutionDropdownNavigation;

	[SerializeField]
	private Dropdown m_oResolutionDropdown;

	[SerializeField]
	private Dropdown m_oAntialiasingDropdown;

	[SerializeField]
	private Dropdown m_oQualityDropdown;

	[SerializeField]
	private GUI_Animator m_oGUI_GraphicSettings;

	[SerializeField]
	private GUI_InputButtonTransition m_uiFullscreen;

	[SerializeField]
	private GUI_InputButtonTransition m_uiWindowed;

	[SerializeField]
	private Button m_uiButtonFullscreen;

	[SerializeField]
	private Button m_uiButtonWindowed;

	[SerializeField]
	private bool m_bDebug;

	[SerializeField]
	[Header("Standalone")]
	private GUI_ButtonNavigation m_oGraphicSettingsFirstSelectable;

	[SerializeField]
	private GUI_ButtonNavigation m_oOptionsFirstSelectable;

	[SerializeField]
	private JoystickNavigation m_oJoystickNavigation;

	#endregion

	#region Private Fields

	private const string m_ksResolution = "Resolution";
	private const string m_ksFullscreen = "Fullscreen";
	private const string m_ksQuality = "Quality";
	private const string m_ksAntialiasing = "Antialiasing";
	private Resolution[] m_aoResolution;
	private GUI_Advice m_oAdvice;
	private bool m_bActualFullscreen;
	private bool m_bNewFullscreen;
	private int m_iActualResIndex;
	private int m_iNewResIndex;
	private int m_iNewAA;
	private int m_iNewQuality;
	private Vector3 m_v3GraphicSettingsFirstSelectable = Vector3.zero;
	private Vector3 m_v3OptionsFirstSelectable = Vector3.zero;

	#endregion

	private const int mk_iMinResolutionForHD = 1920;

	private void Awake()
	{
		m_oAdvice = FindObjectOfType<GUI_Advice>();

		m_oGUI_GraphicSettings.gameObject.SetActive(false);

		// A missing saved resolution reads as -1, and fullscreen defaults to on.
		m_iActualResIndex = LantaRa.SaveLoad.GetInt(m_ksResolution, -1);
		m_bActualFullscreen = LantaRa.SaveLoad.GetInt(m_ksFullscreen, 1) == 1;

		// Dropdown order is 8x, 4x, 2x, then off; any other level leaves the dropdown unchanged.
		switch(LantaRa.Quality.AALevel)
		{
			case 8:
				m_oAntialiasingDropdown.value = 0;
				break;
			case 4:
				m_oAntialiasingDropdown.value = 1;
				break;
			case 2:
				m_oAntialiasingDropdown.value = 2;
				break;
			case 0:
				m_oAntialiasingDropdown.value = 3;
				break;
		}

		// Quality dropdown order is levels 3, 2, 1.
		switch((int)LantaRa.Quality.QualityLevel)
		{
			case 3:
				m_oQualityDropdown.value = 0;
				break;
			case 2:
				m_oQualityDropdown.value = 1;
				break;
			case 1:
				m_oQualityDropdown.value = 2;
				break;
		}

		m_aoResolution = Screen.resolutions;

		// An unsaved or out-of-range index falls back to the last entry of Screen.resolutions.
		if(m_iActualResIndex == -1 || m_iActualResIndex >= Screen.resolutions.Length)
		{
			m_iActualResIndex = m_aoResolution.Length - 1;
		}

		CreateResolutionOptions();
	}

	private void Start()
	{
		// A zero vector means the position has not been cached yet for the joystick selection
		// calls.
		if(m_v3GraphicSettingsFirstSelectable == Vector3.zero)
		{
			m_v3GraphicSettingsFirstSelectable = m_oGraphicSettingsFirstSelectable.gameObject.transform.position;
		}
		if(m_v3OptionsFirstSelectable == Vector3.zero)
		{
			m_v3OptionsFirstSelectable = m_oOptionsFirstSelectable.gameObject.transform.position;
		}
	}

	public void Show()
	{
		if(!m_oGUI_GraphicSettings.gameObject.activeInHierarchy)
		{
			m_oGUI_GraphicSettings.gameObject.SetActive(true);
		}

		m_oGUI_GraphicSettings.PlayIn();
		SetFullscreenButtons(m_bActualFullscreen);
		
		// A hidden cursor means pad navigation, so the first control is selected.
		if(!Cursor.visible)
		{
			m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oGraphicSettingsFirstSelectable, m_v3GraphicSettingsFirstSelectable, true);
		}
	}

	private void CreateResolutionOptions()
	{
		List<Dropdown.OptionData> oResOptions = new List<Dropdown.OptionData>();

		// Options run from the last resolution to the first, so dropdown value v maps to index
		// n-1-v: with 5 resolutions, index 4 is option 0.
		for(int i = m_aoResolution.Length - 1; i > -1; i--)
		{
			oResOptions.Add(new Dropdown.OptionData(m_aoResolution[i].width + "x" + m_aoResolution[i].height + " " + m_aoResolution[i].refreshRate + "Hz"));
		}

		m_oResolutionDropdown.options = oResOptions;
		m_oResolutionDropdown.value = Mathf.Abs(m_iActualResIndex - (m_aoResolution.Length - 1));

		// Forces the item array to the new option count.
		m_oResolutionDropdownNavigation.SetupDropdownItems(m_aoResolution.Length, true);
	}

	public void Close()
	{
		m_oGUI_GraphicSettings.PlayOut();

		m_bNewFullscreen = m_uiFullscreen.Selected;
		// Same inverse mapping: with 5 resolutions, option 2 gives index 2 and option 0 gives
		// index 4.
		m_iNewResIndex = m_oResolutionDropdown.value == 0 ? m_aoResolution.Length - 1 : Mathf.Abs(m_oResolutionDropdown.value - (m_aoResolution.Length - 1));

		// Option 3, or any unmapped value, leaves antialiasing off.
		m_iNewAA = 0;
		switch(m_oAntialiasingDropdown.value)
		{
			case 0:
				m_iNewAA = 8;
				break;
			case 1:
				m_iNewAA = 4;
				break;
			case 2:
				m_iNewAA = 2;
				break;
		}

		// Option 2, or any unmapped value, gives quality level 1.
		m_iNewQuality = 1;
		switch(m_oQualityDropdown.value)
		{
			case 0:
				m_iNewQuality = 3;
				break;
			case 1:
				m_iNewQuality = 2;
				break;
		}

		if(m_iNewResIndex != m_iActualResIndex)//Resolution changed
		{
			// Crossing 1920 pixels of width in either direction asks for confirmation, for example
			// 1920 to 1600 or 1280 to 1920. A change from 1280 to 1600 is applied at once.
			if(
				(m_aoResolution[m_iActualResIndex].width >= mk_iMinResolutionForHD && m_aoResolution[m_iNewResIndex].width < mk_iMinResolutionForHD) ||
				(m_aoResolution[m_iActualResIndex].width < mk_iMinResolutionForHD && m_aoResolution[m_iNewResIndex].width >= mk_iMinResolutionForHD)
			)
			{
				// Nothing is applied yet; AdviceClosed decides after the player answers.
				m_oAdvice.ShowAdvice(string.Empty, LantaRa.LocalizationManager.GetKeyText(LocalizationKey.LOC_ADV_NEWRESOLUTION), AdviceClosed, true);
			}
			else
			{
				UpdateResolutionSettings();
				UpdateNewGraphicSettings();
				m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oOptionsFirstSelectable, m_v3OptionsFirstSelectable, true);
			}
		}
		else
		{
			UpdateResolutionSettings();
			UpdateNewGraphicSettings();
			m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oOptionsFirstSelectable, m_v3OptionsFirstSelectable, true);
		}
	}

	private void UpdateResolutionSettings()
	{
		// Uses the pending fullscreen flag. Every call of this method is followed by
		// UpdateNewGraphicSettings, which commits that flag and saves.
		m_iActualResIndex = m_iNewResIndex;
		Screen.SetResolution(m_aoResolution[m_iNewResIndex].width, m_aoResolution[m_iNewResIndex].height, m_bNewFullscreen, m_aoResolution[m_iNewResIndex].refreshRate);
		LantaRa.SaveLoad.SetInt(m_ksResolution, m_iActualResIndex);
	}

	private void UpdateNewGraphicSettings()
	{
		// Commits the pending antialiasing, quality and fullscreen values and saves them all with
		// SaveLoad.Save.
		QualitySettings.antiAliasing = m_iNewAA;
		LantaRa.Quality.SetQuality((LantaRa.QualityLevel)m_iNewQuality);
		m_bActualFullscreen = m_bNewFullscreen;
		LantaRa.SaveLoad.SetInt(m_ksFullscreen, m_bActualFullscreen ? 1 : 0);
		LantaRa.SaveLoad.SetInt(m_ksAntialiasing, m_iNewAA);
		LantaRa.SaveLoad.SetInt(m_ksQuality, m_iNewQuality);
		LantaRa.SaveLoad.Save(true);
	}

	private void AdviceClosed(bool bChoice)
	{
		m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oOptionsFirstSelectable, m_v3OptionsFirstSelectable, true);
		
		// Accepting applies and saves every pending setting, then quits the application.
		if(bChoice)//Reboot
		{
			UpdateResolutionSettings();
			UpdateNewGraphicSettings();
			Application.Quit();
		}
		else
		{
			// Declining restores the dropdown and the screen to the saved resolution, but the new
			// fullscreen, antialiasing and quality settings are still applied.
			m_oResolutionDropdown.value = Mathf.Abs(m_iActualResIndex - (m_aoResolution.Length - 1));

			Screen.SetResolution(m_aoResolution[m_iActualResIndex].width, m_aoResolution[m_iActualResIndex].height, m_bNewFullscreen, m_aoResolution[m_iActualResIndex].refreshRate);
			UpdateNewGraphicSettings();
		}
	}

	public void SetFullscreenButtons(bool bFullscreen)
	{
		// The two buttons are kept mutually exclusive; Close reads the fullscreen one.
		m_uiFullscreen.Selected = bFullscreen;
		m_uiWindowed.Selected = !bFullscreen;
	}
}
