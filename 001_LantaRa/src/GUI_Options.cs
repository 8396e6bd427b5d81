/*
 * Runs the options panel. Whenever it is enabled, it mirrors the saved sound, music, input-type
 * and language settings into the panel's buttons, and it writes the music and sound flags back
 * when disabled. Toggles go through SetSound and SetMusic, which update the icon, AudioManager and
 * the change events together. Choosing a different input type saves it and raises
 * OnOptionsInputChanged, which the main menu listens to. While the joystick button is selected,
 * each sub-panel open or close passes JoystickNavigation a first button plus a world position that
 * Update captures once. The music source comes from the inspector or from a MasterAudio group
 * found in Start, and it can swap in an intro clip and restore the previous one.
 */
using LantaRa;
using LantaRa.InputSystem;
using DarkTonic.MasterAudio;
using System;
using TBR;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gestiona lo que se muestra en el panel de la opcion
/// </summary>
public class GUI_Options : MonoBehaviour
{
    #region Constants

    /// <summary>
    /// La URL del aviso legal
    /// </summary>
    private const string mk_sLegalPage = "https://www.iubenda.com/privacy-policy/000000";

    /// <summary>
    /// MasterAudio group whose first source is used when no music source is assigned in the
    /// inspector.
    /// </summary>
    private const string m_ksLevel01AudioSourceName = "mx_level_01";

    #endregion Constants

    #region Delegates

    /// <summary>
    /// Carries the new on/off state to OnMusicChange and OnSoundChange listeners.
    /// </summary>
    public delegate void MusicEvent(bool bMusicOn);

    #endregion Delegates

    #region Events

    public event MusicEvent OnMusicChange;

    public event MusicEvent OnSoundChange;

    /// <summary>
    /// Raised only when the chosen input type differs from the last one read, after the new type
    /// has been saved.
    /// </summary>
    public event Action<InputType> OnOptionsInputChanged;

    #endregion Events

    #region Variables

    [SerializeField]
    private GameObject m_oOptionsObjects;
    [SerializeField]
    [Header("Graphic Settings")]
    private GameObject m_oBTN_GraphicSettings;
    [SerializeField]
    [Header("Sounds")]
    private GameObject m_oSoundImage;
    [SerializeField]
    private GameObject m_oMusicImage;
    [SerializeField]
    private AudioSource m_oMusicSource;
    [SerializeField]
    [Header("Credits")]
    private GameObject m_oCredits;
    [SerializeField]
    [Header("Input")]
    private GUI_InputButtonTransition m_oInputTouch;
    [SerializeField]
    private GUI_InputButtonTransition m_oInputVS;
    [SerializeField]
    private GameObject m_oInputCircle;
    [SerializeField]
    private GUI_Animator m_oGamePadTutorial;
    [SerializeField]
    private Button m_oGamepadButton;
    [SerializeField]
    private GUI_InvertYAxisButtonTransition m_oInvertYAxisButtonTransition;
    [SerializeField]
    private GameObject m_oToggleInvetAxes;
    [SerializeField]
    private float m_fToggleInverAxesGClusterYPos = -230;
    [SerializeField]
    [Header("Language")]
    private GameObject m_oLanguagePanel;
    [SerializeField]
    private Image m_imgCurrentLanguage;
    /// <summary>
    /// Flag table searched by language code in CheckLanguage; the first matching entry's sprite is
    /// shown.
    /// </summary>
    [SerializeField]
    private GUI_Flag[] m_dFlags;
    [SerializeField]
    [Header("Selectable Objects")]
    private GUI_ButtonNavigation m_oOptionMenuFirstSelectable;
    [SerializeField]
    private GUI_ButtonNavigation m_oLanguageMenuFirstSelectable;
    [SerializeField]
    private GUI_ButtonNavigation m_oInputTutorialFirstSelectable;
    [SerializeField]
    private GUI_ButtonNavigation m_oCreditsFirstSelectable;
    [SerializeField]
    private JoystickNavigation m_oJoystickNavigation;
    [SerializeField]
    private JoystickInputController m_oJoystickInputController;
    /// <summary>
    /// World positions of the first-selectable buttons, captured in Update while still zero; until
    /// then the joystick selection receives Vector3.zero.
    /// </summary>
    private Vector3 m_v3OptionMenuFirstSelectable = Vector3.zero;
    private Vector3 m_v3LanguageMenuFirstSelectable = Vector3.zero;
    private Vector3 m_v3InputTutorialFirstSelectable = Vector3.zero;
    private Vector3 m_v3CreditsFirstSelectable = Vector3.zero;

    /// <summary>
    /// Local copies of the audio flags. Clicks change them at once, but they are written to Options
    /// only when the panel is disabled.
    /// </summary>
    private bool m_bMusicOn;
    private bool m_bSoundOn;
    /// <summary>
    /// True while the input tutorial is open, so losing the gamepad can close it.
    /// </summary>
    private bool m_bInputTutorial;
    /// <summary>
    /// Last input type read from the save by CheckInputType; OnInputTap compares against it to
    /// ignore repeat taps.
    /// </summary>
    private InputType m_eInputType;

    /// <summary>
    /// Clip that was on the music source before PlayIntroAudio swapped in the intro; StopIntroAudio
    /// puts it back.
    /// </summary>
    private AudioClip m_oPrevAudioClip;

    #endregion Variables

    private void OnEnable()
    {
        // Setup rereads the saved settings on every enable. On the first enable this runs before
        // Start, so a source found by Start's MasterAudio lookup is not played by this call.
        Setup();

        SaveLoad.ResetSettingsCallback += ResetSettings;
        m_oJoystickInputController.OnJoystickChanged += JoystickChanged;
    }

    private void OnDisable()
    {
        // Persists the current music and sound flags before unsubscribing.
        UpdateOptionsSettings();
        SaveLoad.ResetSettingsCallback -= ResetSettings;

        m_oJoystickInputController.OnJoystickChanged -= JoystickChanged;
    }

    /// <summary>
    /// Se ejecuta en el primer frame de este script
    /// </summary>
    private void Start()
    {
        // Panels start hidden; the credits and language panels are optional and null-checked.
        m_oOptionsObjects.SetActive(false);

        if (m_oCredits != null)
        {
            m_oCredits.SetActive(false);
        }

        if (m_oLanguagePanel != null)
        {
            m_oLanguagePanel.SetActive(false);
        }

        // Falls back to the first source of the level music group. If the group is missing the
        // source stays null, and the music methods check for that.
        if (m_oMusicSource == null)
        {
            MasterAudio.AudioGroupInfo kAudioGroup = MasterAudio.GetGroupInfo(m_ksLevel01AudioSourceName);

            if (kAudioGroup != null)
            {
                m_oMusicSource = kAudioGroup.Sources[0].Source;
            }
        }
    }

    private void Update()
    {
        // Each position is captured on the first frame it reads non-zero and is then left alone.
        // The credits and language buttons are optional, while the tutorial and option-menu
        // buttons are read without a null check.
        if (m_oCreditsFirstSelectable != null && m_v3CreditsFirstSelectable == Vector3.zero)
        {
            m_v3CreditsFirstSelectable = m_oCreditsFirstSelectable.gameObject.transform.position;
        }

        if (m_v3InputTutorialFirstSelectable == Vector3.zero)
        {
            m_v3InputTutorialFirstSelectable = m_oInputTutorialFirstSelectable.gameObject.transform.position;
        }

        if (m_oLanguageMenuFirstSelectable != null && m_v3LanguageMenuFirstSelectable == Vector3.zero)
        {
            m_v3LanguageMenuFirstSelectable = m_oLanguageMenuFirstSelectable.gameObject.transform.position;
        }

        if (m_v3OptionMenuFirstSelectable == Vector3.zero)
        {
            m_v3OptionMenuFirstSelectable = m_oOptionMenuFirstSelectable.gameObject.transform.position;
        }
    }

    /// <summary>
    /// When the gamepad disappears while its button is usable, the tutorial closes if open, the
    /// button is disabled and input falls back to touch. For example, with joystick stored,
    /// unplugging calls OnInputTap(TOUCH), which saves touch, raises OnOptionsInputChanged and
    /// re-highlights the touch button. If touch was already stored, OnInputTap returns at once.
    /// Colours are refreshed on every call.
    /// </summary>
    private void JoystickChanged(InControl.UnityInputDevice oNewInputDevice, bool bUnknowDevice)
    {
        if (oNewInputDevice == null && m_oGamepadButton.interactable == true)
        {
            if (m_bInputTutorial)
            {
                m_oGamePadTutorial.PlayOut();
            }

            m_oGamepadButton.interactable = false;

            // Si no tenemos mando reiniciamos el tutorial de entrada
            OnInputTap((int)InputType.TOUCH);
        }
        else if (oNewInputDevice != null && m_oGamepadButton.interactable == false)
        {
            m_oGamepadButton.interactable = true;
        }

        m_oInputVS.UpdateColorsForInteractable();
    }

    /// <summary>
    /// Each icon is shown when its setting is off, so SetActive takes the negated flag. Music
    /// starts only when a source exists and music is on.
    /// </summary>
    private void Setup()
    {
        m_bSoundOn = Options.IsSoundOn();
        m_oSoundImage.SetActive(!m_bSoundOn);

        m_bMusicOn = Options.IsMusicOn();
        m_oMusicImage.SetActive(!m_bMusicOn);

        if (m_oMusicSource != null && m_bMusicOn)
        {
            m_oMusicSource.Play();
        }

        CheckInputType();
        CheckLanguage();
    }

    /// <summary>
    /// Actualizamos los settings de opciones guardados
    /// </summary>
    private void UpdateOptionsSettings()
    {
        Options.SetMusicOn(m_bMusicOn);
        Options.SetSoundOn(m_bSoundOn);
    }

    /// <summary>
    /// Any saved value other than joystick counts as touch for the button highlights, and the
    /// invert-axis toggle is shown only for joystick.
    /// </summary>
    private void CheckInputType()
    {
        m_eInputType = (InputType)SaveLoad.GetInt(TrampPlayerInput.TouchInputTypeKey, (int)InputType.TOUCH);

        switch (m_eInputType)
        {
            case InputType.JOYSTICK:
                m_oInputTouch.Selected = false;
                m_oInputVS.Selected = true;
                break;
            default:
                m_oInputTouch.Selected = true;
                m_oInputVS.Selected = false;
                break;
        }

        // Toggle invert
        if (m_eInputType == InputType.JOYSTICK)
        {
            m_oToggleInvetAxes.SetActive(true);
        }
        else
        {
            m_oToggleInvetAxes.SetActive(false);
        }
    }

    /// <summary>
    /// If no flag matches the current language, the previous sprite stays in place.
    /// </summary>
    private void CheckLanguage()
    {
        LanguageCode kCurrentLanguageCode = LocalizationManager.CurrentLanguage;

        foreach (GUI_Flag kflag in m_dFlags)
        {
            if (kCurrentLanguageCode == kflag.LanguageCode)
            {
                m_imgCurrentLanguage.sprite = kflag.Flag;
                break;
            }
        }
    }

    /// <summary>
    /// Flag, icon and AudioManager are updated before the event fires, so listeners already see the
    /// new state.
    /// </summary>
    private void SetSound(bool bSoundOn)
    {
        m_bSoundOn = bSoundOn;
        m_oSoundImage.SetActive(!m_bSoundOn);
        AudioManager.SetSoundOn(m_bSoundOn);

        if (OnSoundChange != null)
        {
            OnSoundChange(m_bSoundOn);
        }
    }

    /// <summary>
    /// After AudioManager is updated, PlayMusicIfEnabled starts or stops the local source to match
    /// the new flag.
    /// </summary>
    private void SetMusic(bool bMusicOn)
    {
        m_bMusicOn = bMusicOn;
        m_oMusicImage.SetActive(!m_bMusicOn);

        AudioManager.SetMusicOn(m_bMusicOn);

        PlayMusicIfEnabled();

        if (OnMusicChange != null)
        {
            OnMusicChange(m_bMusicOn);
        }
    }

    // UI CALLS

    public void OnSoundClick()
    {
        // Each click flips the current local flag; OnMusicClick does the same for music.
        SetSound(!m_bSoundOn);
    }

    public void OnMusicClick()
    {
        SetMusic(!m_bMusicOn);
    }

    public void OnLegalClick()
    {
        Application.OpenURL(mk_sLegalPage);
    }

    public void OnCloudSaveClick()
    {
        SaveLoad.ForceLoadFromCloud();
    }

    /// <summary>
    /// Flips the button's shown state and the controller's axis in one call, so the two stay
    /// paired.
    /// </summary>
    public void InvertYAxis()
    {
        m_oInvertYAxisButtonTransition.Inverted = !m_oInvertYAxisButtonTransition.Inverted;
        m_oJoystickInputController.InvertYAxis();
    }

    /// <summary>
    /// For example, with touch stored, tapping joystick saves it and raises the event.
    /// CheckInputType then rereads the save, highlights the joystick button and shows the invert
    /// toggle. Tapping the type already read does nothing.
    /// </summary>
    public void OnInputTap(int iType)
    {
        InputType eSelectedType = (InputType)iType;

        if (m_eInputType == eSelectedType)
        {
            return;
        }

        SaveLoad.SetInt(TrampPlayerInput.TouchInputTypeKey, iType);

        if (this.OnOptionsInputChanged != null)
        {
            OnOptionsInputChanged(eSelectedType);
        }

        CheckInputType();
    }

    /// <summary>
    /// sCode must name a LanguageCode member, and Enum.Parse throws for any other string. After
    /// switching, the flag sprite is refreshed and, with joystick selected, the selection returns
    /// to the options menu.
    /// </summary>
    public void OnLanguageSelect(string sCode)
    {
        LocalizationManager.SetLanguage((LanguageCode)Enum.Parse(typeof(LanguageCode), sCode));
        CheckLanguage();

        if (m_oInputVS.Selected)
        {
            m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oOptionMenuFirstSelectable, m_v3OptionMenuFirstSelectable, true);
        }
    }

    public void OpenLanguagePanel()
    {
        if (m_oInputVS.Selected)
        {
            m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oLanguageMenuFirstSelectable, m_v3LanguageMenuFirstSelectable, true);
        }
    }

    public void OnLanguageDiscard()
    {
        if (m_oInputVS.Selected)
        {
            m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oOptionMenuFirstSelectable, m_v3OptionMenuFirstSelectable, true);
        }
    }

    /// <summary>
    /// This flag lets JoystickChanged close the tutorial when the gamepad disappears;
    /// InputTutorialDiscard clears it.
    /// </summary>
    public void InputTutorialClick()
    {
        m_bInputTutorial = true;

        if (m_oInputVS.Selected)
        {
            m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oInputTutorialFirstSelectable, m_v3InputTutorialFirstSelectable, true);
        }
    }

    public void InputTutorialDiscard()
    {
        m_bInputTutorial = false;

        if (m_oInputVS.Selected)
        {
            m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oOptionMenuFirstSelectable, m_v3OptionMenuFirstSelectable, true);
        }
    }

    public void ShowCreditPressed()
    {
        if (m_oInputVS.Selected)
        {
            m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oCreditsFirstSelectable, m_v3CreditsFirstSelectable, true);
        }
    }

    public void CreditClosePressed()
    {
        if (m_oInputVS.Selected)
        {
            m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oOptionMenuFirstSelectable, m_v3OptionMenuFirstSelectable, true);
        }
    }

    /// <summary>
    /// Acts only with a music source and music on. The previous clip is kept so StopIntroAudio can
    /// restore it, and a second call before StopIntroAudio stores the intro itself as the previous
    /// clip.
    /// </summary>
    public void PlayIntroAudio(AudioClip oAudioClip)
    {
        // Reproducimos la intro
        if (m_oMusicSource != null && m_bMusicOn)
        {
            m_oPrevAudioClip = m_oMusicSource.clip;
            m_oMusicSource.clip = oAudioClip;
            m_oMusicSource.Play();
        }
    }

    /// <summary>
    /// Stops the intro and restores the saved clip, replaying it only when asked. With music off or
    /// no source, nothing changes.
    /// </summary>
    public void StopIntroAudio(bool bReplayPrevAudioClip = false)
    {
        // Paramos la intro y recuperamos el clip anterior
        if (m_oMusicSource != null && m_bMusicOn)
        {
            m_oMusicSource.Stop();
            m_oMusicSource.clip = m_oPrevAudioClip;

            if (bReplayPrevAudioClip)
            {
                m_oMusicSource.Play();
            }
        }
    }

    /// <summary>
    /// Without a music source there is nothing to start or stop.
    /// </summary>
    public void PlayMusicIfEnabled()
    {
        if (m_oMusicSource != null)
        {
            if (m_bMusicOn)
            {
                m_oMusicSource.Play();
            }
            else
            {
                m_oMusicSource.Stop();
            }
        }
    }

    /// <summary>
    /// Evento para resetear los hechos en las opciones por la nube
    /// </summary>
    public void ResetSettings()
    {
        // Going through SetMusic and SetSound updates the icons, AudioManager and listeners from
        // the stored Options values. The input type and the saved language are then reloaded.
        SetMusic(Options.IsMusicOn());
        SetSound(Options.IsSoundOn());
        CheckInputType();

        LocalizationManager.SetSavedLanguage();
        CheckLanguage();
    }

    // PUBLIC FUNCTIONS

    /// <summary>
    /// Muestra la opción
    /// </summary>
    public void ShowOption()
    {
        if (m_oInputVS.Selected)
        {
            m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oOptionMenuFirstSelectable, m_v3OptionMenuFirstSelectable, true);
        }
    }

    /// <summary>
    /// Returns the last type read by CheckInputType, not a fresh read of the save.
    /// </summary>
    public InputType InputType
    {
        get
        {
            return m_eInputType;
        }
    }
}
