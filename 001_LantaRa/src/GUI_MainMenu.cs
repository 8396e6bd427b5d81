/*
 * Drives the start-menu screen. It reads saved progress and the stored input type, shows or hides
 * the main panel and its sub-panels through GUI_Animator calls, and finally launches the saved
 * level behind a loading fade. Awake and Start cache the world positions of the first-selectable
 * buttons. Whenever the input type is joystick, each panel change passes JoystickNavigation both a
 * button and its cached position. The current input type is shared state: Start loads it from
 * SaveLoad, and OnInputTap or the options menu's input event can change it later. Most button
 * handlers first raise OnButtonPressed, so listeners react to any press before the handler does
 * its own work.
 */
using LantaRa;
using LantaRa.InputSystem;
using System;
using System.Collections;
using TBR;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gestiona la pantalla de menu de inicio de juego
/// </summary>
public class GUI_MainMenu : MonoBehaviour
{
    #region Constants

    /// <summary>
    /// La URL de facebook
    /// </summary>
    private const string mk_sFacebookPage = "https://www.facebook.com/examplegame";

    /// <summary>
    /// La URL de twitter
    /// </summary>
    private const string mk_sTwitterPage = "https://twitter.com/examplegame";

    /// <summary>
    /// Indica si hay una partida guardada
    /// </summary>
    private const string mk_sSaveGameAvailable = "SavegameAvailable";

    #endregion Constants

    #region Delegates

    /// <summary>
    /// Signature shared by OnButtonPressed and OnShowInput; listeners take no arguments.
    /// </summary>
    public delegate void MainMenuEvent();

    #endregion Delegates

    #region Variables

    /// <summary>
    /// Raised at the start of most button handlers, before their own work; it is null-checked each
    /// time, so having no listener is allowed.
    /// </summary>
    public MainMenuEvent OnButtonPressed;
    /// <summary>
    /// Raised each time the input-choice panel is animated in, both on a first Play with no save
    /// and after confirming a new game.
    /// </summary>
    public MainMenuEvent OnShowInput;
    /// <summary>
    /// Raised from OnInputTap with the newly chosen type, after it has been saved.
    /// </summary>
    public Action<InputType> OnMenuInputChanged;
    [SerializeField]
    [Header("Panels")]
    private GameObject m_oMainMenuComponents;
    [SerializeField]
    private Canvas m_oMenuCanvas;
    [SerializeField]
    private GUI_Options m_oOptionMenu;
    [SerializeField]
    private GameObject m_oNewGame;
    [SerializeField]
    private GameObject m_oInputChoice;
    [SerializeField]
    private GameObject m_oOptions;
    [SerializeField]
    private GameObject m_oCredits;
    [SerializeField]
    private GameObject m_oBTN_GraphicSettings;
    [SerializeField]
    private GameObject m_oBTN_Facebook;
    [SerializeField]
    private GameObject m_oBTN_Twitter;
    [SerializeField]
    private GameObject m_oBTN_Privacy;
    [SerializeField]
    private GameObject m_oBTN_Achievements;
    [SerializeField]
    private GameObject m_oBTN_Language;
    [SerializeField]
    [Header("Input")]
    private GUI_InputButtonTransition m_oInputGamepad;
    [SerializeField]
    private Button m_oGamepadButton;
    [SerializeField]
    [Header("SFX - Masks")]
    private GameObject m_oFXs;
    [SerializeField]
    private Graphic m_oMaskRain;
    [SerializeField]
    private Graphic m_oMaskEarthquake;
    [SerializeField]
    private ParticleSystem m_oMaskEarthquakeFX;
    [SerializeField]
    private Graphic m_oMaskRift;
    [SerializeField]
    private ParticleSystem m_oMaskRiftFX;
    [SerializeField]
    private Graphic m_oMaskCelestial;
    [SerializeField]
    private ParticleSystem m_oMaskCelestialFX;
    [SerializeField]
    private Color m_cMaskActiveColor;
    [SerializeField]
    private Color m_cMaskInactiveColor;
    [SerializeField]
    [Header("Selectable Objects")]
    private GUI_ButtonNavigation m_oMainMenuFirstSelectable;
    [SerializeField]
    private GUI_ButtonNavigation m_oNewGameFirstSelectable;
    [SerializeField]
    private GUI_ButtonNavigation m_oStoryMenuFirstSelectable;
    [SerializeField]
    private GUI_ButtonNavigation m_oInputChoiceSelectable;
    [SerializeField]
    private JoystickNavigation m_oJoystickNavigation;
    [SerializeField]
    private JoystickInputController m_oJoystickInputController;
    /// <summary>
    /// Cached world positions of the four first-selectable buttons, where Vector3.zero means not
    /// captured yet. Start fills only those still at zero, so a button that really sits at the
    /// origin is read again from its transform on that check.
    /// </summary>
    private Vector3 m_v3MainMenuFirstSelectable = Vector3.zero;
    private Vector3 m_v3NewGameFirstSelectable = Vector3.zero;
    private Vector3 m_v3StoryMenuFirstSelectable = Vector3.zero;
    private Vector3 m_v3InputChoiceSelectable = Vector3.zero;
    /// <summary>
    /// Confirmation dialog found in the scene by Awake. NewGamePressed and Exit route their yes/no
    /// answers through it, and OnEnable shares it with the cloud-save and achievement managers.
    /// </summary>
    private GUI_Advice m_kAdvice;
    private GUI_Animator m_scpNewGameAnimator;
    private GUI_Animator m_scpInputChoiceAnimator;
    /// <summary>
    /// Found in Start and reused by LaunchMidLevel, so Start must have run before any play handler
    /// launches a level.
    /// </summary>
    private LevelLoader m_oLoader;
    /// <summary>
    /// Decides whether panel changes move the joystick selection and whether the cursor is shown;
    /// written by Start, OnInputTap and InputChanged.
    /// </summary>
    private InputType m_eCurrentInputType;

    #endregion Variables

    #region Methods

    /// <summary>
    /// Se ejecuta al instanciar el script antes de Start, util para guardar sus referencias
    /// </summary>
    private void Awake()
    {
        // Captured here as well as in Start; Start leaves it alone while the value is non-zero.
        m_v3MainMenuFirstSelectable = m_oMainMenuFirstSelectable.gameObject.transform.position;
        m_kAdvice = FindObjectOfType<GUI_Advice>();

        // With no joystick active at load, the gamepad choice is disabled at once. This runs
        // before OnEnable subscribes to OnJoystickChanged, so the initial state does not depend on
        // a change event arriving.
        if (m_oJoystickInputController.CurrentActiveJoystick == null)
        {
            JoystickChanged(null, false);
        }
    }

    /// <summary>
    /// Se ejecuta en el primer frame de este script
    /// </summary>
    private void Start()
    {
        // Each position is captured only if still zero, so the main-menu position already set by
        // Awake is kept.
        if (m_v3InputChoiceSelectable == Vector3.zero)
        {
            m_v3InputChoiceSelectable = m_oInputChoiceSelectable.gameObject.transform.position;
        }

        if (m_v3MainMenuFirstSelectable == Vector3.zero)
        {
            m_v3MainMenuFirstSelectable = m_oMainMenuFirstSelectable.gameObject.transform.position;
        }

        if (m_v3NewGameFirstSelectable == Vector3.zero)
        {
            m_v3NewGameFirstSelectable = m_oNewGameFirstSelectable.gameObject.transform.position;
        }

        if (m_v3StoryMenuFirstSelectable == Vector3.zero)
        {
            m_v3StoryMenuFirstSelectable = m_oStoryMenuFirstSelectable.gameObject.transform.position;
        }

        // Falls back to touch when no input type has been saved yet.
        m_eCurrentInputType = (InputType)SaveLoad.GetInt(TrampPlayerInput.TouchInputTypeKey, (int)InputType.TOUCH);

        m_oLoader = FindObjectOfType<LevelLoader>();

        // Fades the loading overlay out so the menu becomes visible.
        m_oLoader.GetComponent<Loading>().FadeOut();

        m_scpNewGameAnimator = m_oNewGame.GetComponent<GUI_Animator>();
        m_scpInputChoiceAnimator = m_oInputChoice.GetComponent<GUI_Animator>();

        // All sub-panels start hidden. Their animators were fetched just before, so PlayIn can
        // bring them in later even though the objects are now inactive.
        m_oNewGame.SetActive(false);
        m_oInputChoice.SetActive(false);
        m_oOptions.SetActive(false);
        m_oCredits.SetActive(false);

        // CheckMasks runs only here, so the mask visuals reflect the saved state as of scene
        // start.
        CheckMasks();

        // The cursor state must match the input type before Show moves the joystick selection.
        SetJoystickNavigation();
        Show();

        Accelerometer.Play();
    }

    private void OnEnable()
    {
        // Registers this menu's dialog with the cloud-save and achievement managers while enabled;
        // OnDisable passes null instead. Each subscription has a matching unsubscribe in
        // OnDisable, so re-enabling does not add a second handler.
        CloudSaveLoadManager.SetGuiAdvice(m_kAdvice);
        UnityAchievementManager.SetGuiAdvice(m_kAdvice);
        m_oOptionMenu.OnOptionsInputChanged += InputChanged;
        m_oJoystickInputController.OnJoystickChanged += JoystickChanged;
    }

    private void OnDisable()
    {
        CloudSaveLoadManager.SetGuiAdvice(null);
        UnityAchievementManager.SetGuiAdvice(null);
        m_oOptionMenu.OnOptionsInputChanged -= InputChanged;
        m_oJoystickInputController.OnJoystickChanged -= JoystickChanged;
    }

    /// <summary>
    /// Shows the main panel and its effects; in joystick mode it also puts the selection back on
    /// the main menu's first button.
    /// </summary>
    public void Show()
    {
        m_oMainMenuComponents.SetActive(true);
        m_oFXs.SetActive(true);

        if (m_eCurrentInputType == InputType.JOYSTICK)
        {
            m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oMainMenuFirstSelectable, m_v3MainMenuFirstSelectable, false);
        }
    }

    /// <summary>
    /// Hides only the main panel and its effects; sub-panel state is left as it is.
    /// </summary>
    public void Hide()
    {
        m_oMainMenuComponents.SetActive(false);
        m_oFXs.SetActive(false);
    }

    /// <summary>
    /// Keeps the gamepad button's interactable flag in step with device presence: null disables it
    /// and any device enables it. The flag is only written when it actually changes, but the
    /// colours are refreshed on every call, including the initial null call from Awake.
    /// bUnknowDevice is not read.
    /// </summary>
    private void JoystickChanged(InControl.UnityInputDevice oNewInputDevice, bool bUnknowDevice)
    {
        if (oNewInputDevice == null && m_oGamepadButton.interactable == true)
        {
            m_oGamepadButton.interactable = false;
        }
        else if (oNewInputDevice != null && m_oGamepadButton.interactable == false)
        {
            m_oGamepadButton.interactable = true;
        }

        m_oInputGamepad.UpdateColorsForInteractable();
    }

    /// <summary>
    /// For each power, a saved value equal to EMask.ACTIVE gives the active colour and anything
    /// else gives the inactive one. A missing key reads as 0. The rain mask only changes colour.
    /// The other three also play their particle effect when active, or have its GameObject disabled
    /// when not.
    /// </summary>
    private void CheckMasks()
    {
        m_oMaskRain.color = (SaveLoad.GetInt(Savenames.GodPowerPrefix + EPower.RAIN, 0) == (int)EMask.ACTIVE) ? m_cMaskActiveColor : m_cMaskInactiveColor;

        if (SaveLoad.GetInt(Savenames.GodPowerPrefix + EPower.EARTHROTATE, 0) == (int)EMask.ACTIVE)
        {
            m_oMaskEarthquake.color = m_cMaskActiveColor;
            m_oMaskEarthquakeFX.Play();
        }
        else
        {
            m_oMaskEarthquake.color = m_cMaskInactiveColor;
            m_oMaskEarthquakeFX.gameObject.SetActive(false);
        }

        if (SaveLoad.GetInt(Savenames.GodPowerPrefix + EPower.RIFT, 0) == (int)EMask.ACTIVE)
        {
            m_oMaskRift.color = m_cMaskActiveColor;
            m_oMaskRiftFX.Play();
        }
        else
        {
            m_oMaskRift.color = m_cMaskInactiveColor;
            m_oMaskRiftFX.gameObject.SetActive(false);
        }

        if (SaveLoad.GetInt(Savenames.GodPowerPrefix + EPower.CELESTIAL, 0) == (int)EMask.ACTIVE)
        {
            m_oMaskCelestial.color = m_cMaskActiveColor;
            m_oMaskCelestialFX.Play();
        }
        else
        {
            m_oMaskCelestial.color = m_cMaskInactiveColor;
            m_oMaskCelestialFX.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Responde al boton de Jugar
    /// </summary>
    public void PlayPressed()
    {
        // Listeners hear the press before the save check decides which panel opens.
        if (OnButtonPressed != null)
        {
            OnButtonPressed();
        }

        // Primera vez que juega - no hay partida guardada
        if (SaveLoad.GetInt(mk_sSaveGameAvailable, 0) == (int)ESave.NO)
        {
            // With no saved game, the save data is wiped and immediately marked available, with
            // the first level as latest, before the player has picked an input type. A later press
            // of Play therefore takes the else branch and opens the new-game panel instead.
            DeleteSaves();

            m_scpInputChoiceAnimator.PlayIn();

            if (OnShowInput != null)
            {
                OnShowInput();
            }

            if (m_eCurrentInputType == InputType.JOYSTICK)
            {
                m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oInputChoiceSelectable, m_v3InputChoiceSelectable, true);
            }
        }
        else
        {
            // A save exists, so the panel offering to continue or start over opens instead of the
            // input choice.
            m_scpNewGameAnimator.PlayIn();

            if (m_eCurrentInputType == InputType.JOYSTICK)
            {
                m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oNewGameFirstSelectable, m_v3NewGameFirstSelectable, true);
            }
        }
    }

    /// <summary>
    /// Continues the saved game by closing the new-game panel, hiding the joystick cursor in
    /// joystick mode, and starting the fade-and-load coroutine.
    /// </summary>
    public void ContinuePressed()
    {
        if (OnButtonPressed != null)
        {
            OnButtonPressed();
        }

        m_scpNewGameAnimator.PlayOut();

        //Ocultamos el cursor
        if (m_eCurrentInputType == InputType.JOYSTICK)
        {
            m_oJoystickNavigation.DeactivateCursor();
        }

        StartCoroutine(LaunchMidLevel());
    }

    /// <summary>
    /// Asks for confirmation before wiping progress; the answer arrives in OnNewGameAnswer.
    /// </summary>
    public void NewGamePressed()
    {
        if (OnButtonPressed != null)
        {
            OnButtonPressed();
        }

        m_kAdvice.ShowAdvice(string.Empty, LocalizationManager.GetKeyText(LocalizationKey.LOC_ADV_NEWGAME), OnNewGameAnswer, true);
    }

    /// <summary>
    /// Called by the input-choice buttons with an InputType value as an int, which is stored and
    /// cast without range checks. Both panels animate out, the choice is saved and announced, the
    /// cursor is updated, and the level is launched. For example, tapping the joystick option saves
    /// the joystick value, so SetJoystickNavigation activates the cursor before loading starts.
    /// </summary>
    public void OnInputTap(int iType)
    {
        if (OnButtonPressed != null)
        {
            OnButtonPressed();
        }

        m_scpNewGameAnimator.PlayOut();
        m_scpInputChoiceAnimator.PlayOut();

        SaveLoad.SetInt(TrampPlayerInput.TouchInputTypeKey, iType);
        m_eCurrentInputType = (InputType)iType;

        if (OnMenuInputChanged != null)
        {
            OnMenuInputChanged(m_eCurrentInputType);
        }

        SetJoystickNavigation();

        StartCoroutine(LaunchMidLevel());
    }

    public void AchievementsPressed()
    {
        if (OnButtonPressed != null)
        {
            OnButtonPressed();
        }

        UnityAchievementManager.ShowAchievement();
    }

    /// <summary>
    /// Opens the configured social page through the platform after raising the press event;
    /// TwitterPressed does the same for its own page.
    /// </summary>
    public void FacebookPressed()
    {
        if (OnButtonPressed != null)
        {
            OnButtonPressed();
        }

        Application.OpenURL(mk_sFacebookPage);
    }

    public void TwitterPressed()
    {
        if (OnButtonPressed != null)
        {
            OnButtonPressed();
        }

        Application.OpenURL(mk_sTwitterPage);
    }

    /// <summary>
    /// For buttons that need only the shared press notification, with no behaviour of their own.
    /// </summary>
    public void GenericButtonPressed()
    {
        if (OnButtonPressed != null)
        {
            OnButtonPressed();
        }
    }

    /// <summary>
    /// Vuelve al menu principal, desde los subpaneles
    /// </summary>
    public void BackToMenu()
    {
        // Only joystick mode moves the selection, since touch input needs no focused button.
        if (m_eCurrentInputType == InputType.JOYSTICK)
        {
            m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oMainMenuFirstSelectable, m_v3MainMenuFirstSelectable, false);
        }
    }

    /// <summary>
    /// Moves the joystick selection into the story menu when it opens; StoryMenuClosed returns it
    /// to the main menu's first button.
    /// </summary>
    public void ShowStoryMenuPressed()
    {
        if (m_eCurrentInputType == InputType.JOYSTICK)
        {
            m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oStoryMenuFirstSelectable, m_v3StoryMenuFirstSelectable, true);
        }
    }

    /// <summary>
    /// Asks for confirmation; OnExitAnswer quits the application on yes.
    /// </summary>
    public void Exit()
    {
        m_kAdvice.ShowAdvice(string.Empty, LocalizationManager.GetKeyText(LocalizationKey.LOC_ADV_EXIT), OnExitAnswer, true);
    }

    /// <summary>
    /// On a no answer the joystick selection returns to the main menu's first button.
    /// </summary>
    private void OnExitAnswer(bool bAnswer)
    {
        if (bAnswer)
        {
            Application.Quit();
        }
        else
        {
            m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oMainMenuFirstSelectable, m_v3MainMenuFirstSelectable, false);
        }
    }

    public void StoryMenuClosed()
    {
        if (m_eCurrentInputType == InputType.JOYSTICK)
        {
            m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oMainMenuFirstSelectable, m_v3MainMenuFirstSelectable, false);
        }
    }

    /// <summary>
    /// The dialog answer also raises the press event. Yes shows the input-choice panel and wipes
    /// the saves, which also marks a save as available. No keeps the new-game panel and, in
    /// joystick mode, returns the selection to its first button.
    /// </summary>
    private void OnNewGameAnswer(bool bValue)
    {
        if (OnButtonPressed != null)
        {
            OnButtonPressed();
        }

        if (bValue)
        {
            m_scpInputChoiceAnimator.PlayIn();

            if (OnShowInput != null)
            {
                OnShowInput();
            }

            DeleteSaves();

            if (m_eCurrentInputType == InputType.JOYSTICK)
            {
                m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oInputChoiceSelectable, m_v3InputChoiceSelectable, true);
            }
        }
        else if (m_eCurrentInputType == InputType.JOYSTICK)
        {
            m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oNewGameFirstSelectable, m_v3NewGameFirstSelectable, true);
        }
    }

    /// <summary>
    /// Activamos o desactivamos el cursor, en caso de que la tapa sea de joystick o no
    /// </summary>
    private void SetJoystickNavigation()
    {
        // The cursor is shown only for joystick input; any other type hides it.
        if (m_eCurrentInputType == InputType.JOYSTICK)
        {
            m_oJoystickNavigation.ActivateCursor(true);
        }
        else
        {
            m_oJoystickNavigation.DeactivateCursor();
        }
    }

    /// <summary>
    /// Manejador para gestionar el cambio de opcion del input manager
    /// </summary>
    /// <param name="eInputType"></param>
    private void InputChanged(InputType eInputType)
    {
        // Keeps this menu's input type in sync when the options panel changes it, then updates the
        // cursor to match.
        m_eCurrentInputType = eInputType;
        SetJoystickNavigation();
    }

    /// <summary>
    /// Borra los savegames de la partida
    /// </summary>
    private void DeleteSaves()
    {
        // After clearing, the save is flagged as available and the latest level is reset to the
        // first one, which LaunchMidLevel later reads.
        SaveLoad.DeleteSave();
        SaveLoad.SetInt(mk_sSaveGameAvailable, (int)ESave.YES);
        SaveLoad.SetString(Savenames.LatestPlayedLevel, "Level_01");
    }

    private void SetupFirstPlay(bool bDeleteSave)
    {
        m_eCurrentInputType = (InputType)SaveLoad.GetInt(TrampPlayerInput.TouchInputTypeKey, (int)InputType.TOUCH);

        if (bDeleteSave)
        {
            // Al empezar una partida nueva borramos datos
            SaveLoad.DeleteSave();
        }

        SaveLoad.SetInt(mk_sSaveGameAvailable, (int)ESave.YES);
        SaveLoad.SetString(Savenames.LatestPlayedLevel, "Level_01");

        // Guardamos el juego porque es la primera vez que juega
        SaveLoad.Save(true);
    }

    /// <summary>
    /// Lanza el nivel a jugar
    /// </summary>
    private IEnumerator LaunchMidLevel()
    {
        // Shows the loader, starts its fade-in and yields one frame at a time until IsFading turns
        // false, so the load begins only once the fade has finished. The level name comes from the
        // saved latest-played level, with null as the fallback when none is stored.
        m_oLoader.gameObject.SetActive(true);

        Loading kLoading = m_oLoader.GetComponent<Loading>();
        kLoading.FadeIn(true);

        while (kLoading.IsFading)
        {
            yield return null;
        }

        m_oLoader.LoadMidLevel(SaveLoad.GetString(Savenames.LatestPlayedLevel, null));
    }

    #endregion Methods
}
