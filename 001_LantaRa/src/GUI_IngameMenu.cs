#region USING_DIRECTIVES

using System;
using UnityEngine;
using UnityEngine.UI;
using LantaRa;

#endregion

/// <summary>
/// Handles the ingame GUI like pause menues, the GUI during the normal levels, etc.
/// </summary>
public class GUI_IngameMenu : MonoBehaviour
{
    #region PUBLIC_EVENTS

    public delegate void IngameMenuEvent();

    public event IngameMenuEvent OnPausePressed;
    public event IngameMenuEvent OnBackFromPausePressed;
    public event IngameMenuEvent OnBackFromMapPressed;
    public event IngameMenuEvent OnBackFromtoMenuPressed;
    public event IngameMenuEvent OnMapPressed;
    public event IngameMenuEvent OnBackToMainMenuPressed;
    public event IngameMenuEvent OnInputTutorialPressed;
    public event IngameMenuEvent OnTeleportPressed;

    #endregion

    #region PRIVATE_FIELDS

    [SerializeField]
    private Canvas m_oIngameMenuCanvas = null;

    [SerializeField]
    private GUI_Animator m_oHumanGUI = null;

    [SerializeField]
    private GUI_Animator m_oGodGUI = null;

    [SerializeField]
    private GUI_Animator m_oOptionCanvas = null;

    [SerializeField]
    private MaskManager m_oMaskManager = null;

    [SerializeField]
    private LantaRa.InputSystem.InputManager m_oInputManager = null;

    [SerializeField]
    private GameObject m_oHumanGUI_BottomLeft = null;

    [SerializeField]
    private GUI_Options m_oOptions = null;

    [SerializeField]
    private TBR.FSMTrampController m_oTrampController = null;

    [SerializeField]
    private GUI_Animator m_oOptionGUI = null;

    [SerializeField]
    private GUI_Animator m_oMapGUI = null;

    [SerializeField]
    [Header("Map")]
    private GameObject m_oMapButton = null;

    [SerializeField]
    private GameObject m_oMapCanvas = null;

    [SerializeField]
    private GameObject m_oMapTutorial = null;

    [SerializeField]
    private MapSpawnPointManager m_oMapSpawnPointManager = null;

    [SerializeField]
    [Header("Collectables")]
    private UnityEngine.UI.Text m_oCollectableText = null;

    [SerializeField]
    private UnityEngine.UI.Text m_oTotalCollectableText = null;

    [SerializeField]
    [Header("Keys")]
    private Text m_oKeyText = null;

    [SerializeField]
    private GUI_ButtonNavigation m_oFirstPauseMenuButton = null;

    [SerializeField]
    [Header("Standalone")]
    private IngameUISelectable m_oResetPuzzleSelectable = null;

    [SerializeField]
    private IngameUISelectable m_oMapExitSelectable = null;

    [SerializeField]
    private MapNavigator m_oMapNavigator = null;


    [SerializeField]
    private JoystickNavigation m_oJoystickNavigation = null;

    [SerializeField]
    private PuzzleResetManager m_oPuzzleManager = null;

    [Header("Gamepad")]
    [SerializeField]
    private LantaRa.InputSystem.JoystickInputController m_oJoystickInputController = null;

    [SerializeField]
    private NewMaskInput m_oNewMaskInput = null;

    // True when the pause menu is showned.
    private bool m_bPauseShowed = true;
    // True when we unplug the joystick
    private bool m_bJoystickDisconnected = false;
    // True when the human GUI buttons shouldn't be fired
    private bool m_bDiscardHumanButtons = false;

    private ToolTip m_oToolTip = null;
    private GUI_Advice m_scpAdvice = null;
    private MapSpawnPoint m_kTeleportSpawnPoint = null;

    private Vector3 m_v3FirstPauseMenuButton = Vector3.zero; // Position of the button we want Selected when we go to the pause menu

    private bool m_bHideGUIForDead = false; // True when we hide the GUI because we're dead

    private bool m_bForceOverlayShowed = false; // True when we force the steam overlay to stay

    private bool m_bExitGodModeSteamOvelay = false; // True when we exit the GodMode to go to the pausemenu because of a steamOverlay
    #endregion

    #region PRIVATE_METHODS

    #region Initializations

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    private void Start()
    {
        // Find the first pause menu button position if it was not set
        if (m_v3FirstPauseMenuButton == Vector3.zero)
        {
            m_v3FirstPauseMenuButton = m_oFirstPauseMenuButton.gameObject.transform.position;
        }

        // The menu starts hidden, and m_bPauseShowed stays true until ShowInGame runs, so pause
        // input does nothing before then.
        HideInGame();

        // The map button is shown only when the saved touch input type is 1. A missing key counts
        // as 0 and hides it.
        if (SaveLoad.GetInt(TBR.TrampPlayerInput.TouchInputTypeKey, 0) == 1) // If we use Map-Touch-Controls
        {
            ShowMapButton();
        }
        else
        {
            HideMapButton();
        }

        m_scpAdvice = UnityEngine.Object.FindObjectOfType<GUI_Advice>();
        m_oToolTip = UnityEngine.Object.FindObjectOfType<ToolTip>();
    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    private void OnEnable()
    {
        m_oInputManager.InputDispatcher.RegisterTo(LantaRa.InputSystem.eInputState.HUMANSTATE, LantaRa.InputSystem.eInputType.DOWN, LantaRa.InputSystem.eInputCommand.PAUSE, JoystickGoToPauseOrPlay);

        m_oOptions.OnOptionsInputChanged += InputChanged;

        m_oTrampController.OnDead += HideHumanGUI;
        m_oTrampController.OnRespawn += ShowHumanGUI;

        m_oJoystickInputController.OnJoystickChanged += JoystickChanged;

        m_oMaskManager.OnGodModeFinished += OnGodModeFinished;

        // Steam overlay events are subscribed only if Steam is initialized. OnDisable checks the
        // same condition so it does not unsubscribe from an uninitialized instance.
        if (SteamManager.Initialized)
        {
            SteamManager.Instance.OnSteamOverlay += OnSteamOverlay;
        }
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    private void OnDisable()
    {
        m_oInputManager.InputDispatcher.DeregisterTo(LantaRa.InputSystem.eInputState.HUMANSTATE, LantaRa.InputSystem.eInputType.DOWN, LantaRa.InputSystem.eInputCommand.PAUSE, JoystickGoToPauseOrPlay);

        m_oOptions.OnOptionsInputChanged -= InputChanged;

        m_oTrampController.OnDead -= HideHumanGUI;
        m_oTrampController.OnRespawn -= ShowHumanGUI;

        m_oJoystickInputController.OnJoystickChanged -= JoystickChanged;

        m_oMaskManager.OnGodModeFinished -= OnGodModeFinished;

        if (SteamManager.Initialized)
        {
            SteamManager.Instance.OnSteamOverlay -= OnSteamOverlay;
        }
    }

    #region Enable/Desable Canvas

    /// <summary>
    /// Shows the ingame GUI.
    /// </summary>
    public void ShowInGame()
    {
        // Reassigned on every show so the canvas renders with the camera that is main now.
        m_oIngameMenuCanvas.worldCamera = Camera.main;

        // Show GUI
        m_oIngameMenuCanvas.gameObject.SetActive(true);
        m_oMapCanvas.SetActive(false);
        m_oOptionCanvas.gameObject.SetActive(false);

        m_bPauseShowed = false;

        // Check GOD mode
        if (m_oMaskManager != null && m_oMaskManager.IsInGodState)
        {
            ShowGodModeMenu();
        }
        else
        {
            ShowNormalModeMenu();
        }
    }

    /// <summary>
    /// Hides the map button.
    /// </summary>
    public void HideMapButton()
    {
        m_oMapButton.SetActive(false);
    }

    public void ClosedGamepadTutorial()
    {
        ShowMapButton();
        m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oFirstPauseMenuButton, m_v3FirstPauseMenuButton, true);
    }

    /// <summary>
    /// Shows the map button.
    /// </summary>
    private void ShowMapButton()
    {
        m_oMapButton.SetActive(true);
    }

    /// <summary>
    /// Hides the ingame GUI.
    /// </summary>
    public void HideInGame()
    {
        m_bPauseShowed = true;
        m_oHumanGUI.gameObject.SetActive(false);
        m_oGodGUI.gameObject.SetActive(false);
        m_oIngameMenuCanvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the normal ingame mode ui.
    /// </summary>
    public void ShowNormalModeMenu()
    {
        m_bDiscardHumanButtons = false;

        // The bottom-left controls are only for touch input. BackfromPausePressed repeats this
        // rule.
        if (m_oOptions.InputType == TBR.InputType.TOUCH) // Only show in touch mode
        {
            m_oHumanGUI_BottomLeft.SetActive(true);
        }
        else
        {
            m_oHumanGUI_BottomLeft.SetActive(false);
        }

        m_oHumanGUI.PlayIn();
        m_oGodGUI.PlayOut();

        if (m_oOptions.InputType == TBR.InputType.JOYSTICK)
        {
            m_oResetPuzzleSelectable.Hide();
        }
    }

    /// <summary>
    /// Hides the human GUI.
    /// </summary>
    public void HideHumanGUI()
    {
        m_oHumanGUI.PlayOut();
        // This flag lets ShowHumanGUI react only to respawns that follow a death hide. It also
        // blocks opening pause from the pause key while dead.
        m_bHideGUIForDead = true;
    }

    /// <summary>
    /// Shows the human GUI.
    /// </summary>
    public void ShowHumanGUI()
    {
        // Respawn shows the GUI only if death hid it, so a respawn while the GUI is hidden for
        // another reason leaves it hidden.
        if (m_bHideGUIForDead)
        {
            m_oHumanGUI.PlayIn();
            m_bHideGUIForDead = false;
        }
    }

    /// <summary>
    /// Shows the GOD mode menu.
    /// </summary>
    public void ShowGodModeMenu()
    {
        // Set before anything else: while true, the pause and map buttons are ignored.
        m_bDiscardHumanButtons = true;

        m_oHumanGUI.PlayOut();

        // The GOD GUI (puzzle reset) appears only when a reset is allowed. Otherwise nothing is
        // shown in GOD mode.
        if (m_oPuzzleManager != null && m_oPuzzleManager.IsPuzzleResetAllowed)
        {
            m_oGodGUI.PlayIn();

            if (m_oOptions.InputType == TBR.InputType.JOYSTICK)
            {
                m_oResetPuzzleSelectable.ShowAndActivate();
            }
        }
    }

    #endregion

    #region Public Button Methods   

    /// <summary>
    /// Resets the currently selected puzzle.
    /// </summary>
    public void PuzzleResetPressed()
    {
        m_oPuzzleManager.ResetCurrentPuzzle();
    }

    #endregion

    #endregion

    #region Number Update

    /// <summary>
    /// Updates the collectable number.
    /// </summary>
    /// <param name="iCurrent">I current.</param>
    /// <param name="iMax">I max.</param>
    public void UpdateCollectableNumber(int iCurrent, int iMax, int iCurrentTotal)
    {
        // Shown as "current/max", for example 3 and 10 give "3/10". The total line uses the global
        // total count as its maximum.
        m_oCollectableText.text = string.Empty + iCurrent + "/" + iMax;
        m_oTotalCollectableText.text = string.Empty + iCurrentTotal + "/" + CollectableManager.TotalCollectableCount;
    }

    /// <summary>
    /// Updates the key number.
    /// </summary>
    /// <param name="iNumber">Number.</param>
    public void UpdateKeyNumber(int iNumber)
    {
        m_oKeyText.text = string.Empty + iNumber;
    }

    #endregion

    #region Input Methods

    /// <summary>
    /// Inputs the changed.
    /// </summary>
    /// <param name="oInputType">O input type.</param>
    private void InputChanged(TBR.InputType oInputType)
    {
        // An input type change while playing opens pause, so the new controls can be set up from
        // the menu. It is skipped when already paused or in GOD mode.
        if (m_bPauseShowed)
        {
            return;
        }

        if (m_oMaskManager.IsInGodState)
        {
            return;
        }

        GoToPausePressed();
    }

    /// <summary>
    /// Joysticks going to pause or play.
    /// </summary>
    /// <param name="v3Pos">V3 position.</param>
    /// <param name="iID">I i.</param>
    private void JoystickGoToPauseOrPlay(Vector3 v3Pos, int iID)
    {
        // One pause command toggles the menu. Opening pause is ignored while the GUI is hidden for
        // death. Closing it is always allowed.
        if (m_bPauseShowed)
        {
            BackfromPausePressed();
        }
        else
        {
            if (m_bHideGUIForDead)
            {
                return;
            }

            GoToPausePressed();
        }
    }

    #endregion

    #region Gamepad Pausing

    /// <summary>
    /// Goes to the pause screen.
    /// </summary>
    public void GoToPausePressed()
    {
        // Pausing is refused while dead or in GOD mode (human buttons discarded). Callers that
        // defer a pause depend on this to avoid double menus.
        if (m_oTrampController.IsDead)
        {
            return;
        }

        if (m_bDiscardHumanButtons)
        {
            return;
        }

        m_oOptionCanvas.PlayIn();
        m_bPauseShowed = true;

        m_oJoystickNavigation.ActivateCursor(true);


        // The event is raised after m_bPauseShowed is set, so handlers see the paused state.
        if (OnPausePressed != null)
        {
            OnPausePressed();
        }

        if (m_oOptions.InputType == TBR.InputType.JOYSTICK)
        {
            m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oFirstPauseMenuButton, m_v3FirstPauseMenuButton, true);
        }

        m_oHumanGUI.PlayOut();
        m_oOptionGUI.PlayIn();
    }

    /// <summary>
    /// Backfroms the pause pressed.
    /// </summary>
    public void BackfromPausePressed()
    {
        m_oJoystickNavigation.ActivateCursor(false);

        m_oOptionCanvas.PlayOut();
        m_oHumanGUI.PlayIn();
        m_bPauseShowed = false;

        if (m_oOptions.InputType == TBR.InputType.TOUCH) // Only show in touch mode
        {
            m_oHumanGUI_BottomLeft.SetActive(true);
        }
        else if (m_oOptions.InputType == TBR.InputType.JOYSTICK)
        {
            m_oHumanGUI_BottomLeft.SetActive(false);

            if (m_oToolTip != null)
            {
                m_oToolTip.Hide();
            }
        }

        if (OnBackFromPausePressed != null)
        {
            OnBackFromPausePressed();
        }
    }

    #endregion

    #region Back to Menu

    /// <summary>
    /// Backs to menu pressed.
    /// </summary>
    public void BackToMenuPressed()
    {
        if (OnBackToMainMenuPressed != null)
        {
            OnBackToMainMenuPressed();
        }

        // Confirmation dialog. BackToMenuAdviceExit receives the choice.
        m_scpAdvice.ShowAdvice(string.Empty, LocalizationManager.GetKeyText(LocalizationKey.LOC_ADV_BACKTOMAIN), BackToMenuAdviceExit, true);
    }

    private void BackToMenuAdviceExit(bool bChoice)
    {
        if (bChoice)
        {
            if (OnBackFromtoMenuPressed != null)
            {
                OnBackFromtoMenuPressed();
            }
        }
        else if (m_oOptions.InputType == TBR.InputType.JOYSTICK)
        {
            m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oFirstPauseMenuButton, m_v3FirstPauseMenuButton, true);
        }
    }

    #endregion

    #region Map

    /// <summary>
    /// Maps the button pressed.
    /// </summary>
    public void MapbuttonPressed()
    {
        // Dont use the Mapbutton if the trampchar is dead
        if (m_oTrampController.IsDead)
        {
            return;
        }

        if (m_bDiscardHumanButtons)
        {
            return;
        }

        if (OnMapPressed != null)
        {
            OnMapPressed();
        }

        m_oMapSpawnPointManager.UpdateSpawnPoint();

        // First Time Check
        if (Cursor.visible && SaveLoad.GetInt(GUI_Map.MapMouseAndKeyboard, 0) == 0)
        {
            m_oMapTutorial.SetActive(true);
            SaveLoad.SetInt(GUI_Map.MapMouseAndKeyboard, 1);
        }
        else if (!Cursor.visible && SaveLoad.GetInt(GUI_Map.MapGamePad, 0) == 0)
        {
            m_oMapTutorial.SetActive(true);
            SaveLoad.SetInt(GUI_Map.MapGamePad, 1);
        }
        else
        {
            m_oMapTutorial.SetActive(false);
        }

        // Opening the map counts as paused, so the pause key, input changes and the overlay will
        // not open the pause menu over the map.
        m_bPauseShowed = true;

        // With joystick the map is driven by the map navigator, so the menu cursor is turned off.
        // Other inputs keep the cursor.
        if (m_oOptions.InputType == TBR.InputType.JOYSTICK)
        {
            m_oJoystickNavigation.ActivateCursor(false);

            m_oMapExitSelectable.ShowAndActivate();
            m_oMapNavigator.SetupNavigator();
        }
        else
        {
            m_oJoystickNavigation.ActivateCursor(true);
        }

        m_oHumanGUI.PlayOut();
        m_oMapGUI.PlayIn();
    }

    /// <summary>
    /// Closes the map pressed.
    /// </summary>
    public void CloseMapPressed()
    {
        if (OnBackFromMapPressed != null)
        {
            OnBackFromMapPressed();
        }

        if (m_oOptions.InputType == TBR.InputType.JOYSTICK)
        {
            // The hide/show pair is kept on purpose. Toggling the button resets the input so it
            // treats the spin wheel as left.
            HideMapButton(); // Bugfix: Reset the input when leaving the map to make sure the input processes "thinks" that the spin wheel was left.
            ShowMapButton();

            m_oMapSpawnPointManager.DisableSpawnPoint();
            m_oMapNavigator.DisableMapNavigator();

            m_oMapExitSelectable.Hide();

            m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oFirstPauseMenuButton, m_v3FirstPauseMenuButton, true);
            m_oJoystickNavigation.ActivateCursor(true);
        }
        else if (m_oOptions.InputType == TBR.InputType.TOUCH)
        {
            // Only touch input returns to play here. With joystick the pause menu stays up
            // (m_bPauseShowed remains true) and navigation returns to the first pause button.
            m_bPauseShowed = false;

            m_oJoystickNavigation.ActivateCursor(false);

            m_oHumanGUI.PlayIn();
        }

        m_oMapGUI.PlayOut();
    }

    /// <summary>
    /// Maps the teleport pressed.
    /// </summary>
    /// <param name="kSpawnPoint">K spawn point.</param>
    public void MapTeleportPressed(MapSpawnPoint kSpawnPoint)
    {
        if (m_oOptions.InputType == TBR.InputType.JOYSTICK)
        {
            m_oJoystickNavigation.ActivateCursor(true);
            m_oMapExitSelectable.Hide();
            m_oMapSpawnPointManager.DisableSpawnPoint();
            m_oMapNavigator.DisableMapNavigator();
        }

        if (OnTeleportPressed != null)
        {
            OnTeleportPressed();
        }

        // Kept until the confirmation returns, because MapTeleportExit receives only the yes/no
        // choice.
        m_kTeleportSpawnPoint = kSpawnPoint;

        m_scpAdvice.ShowAdvice(string.Empty, LocalizationManager.GetKeyText(LocalizationKey.LOC_ADV_TELEPORT), MapTeleportExit, true);
    }

    private void MapTeleportExit(bool bChoice)
    {

        if (bChoice)
        {

            // Order matters: the map canvas animates out before CloseMapPressed runs. The teleport
            // uses the spawn point stored in MapTeleportPressed, so that field must not change
            // while the confirmation is open.
            m_oMapCanvas.GetComponent<GUI_Animator>().PlayOut();
            m_oHumanGUI.PlayIn();

            // Go to the map spawnpoint, if we are using the map-teleport
            CloseMapPressed();
            m_oMapSpawnPointManager.GoToSpawnPoint(m_kTeleportSpawnPoint);

            m_oJoystickNavigation.ActivateCursor(true);

            if (m_oOptions.InputType == TBR.InputType.JOYSTICK)
            {
                m_oJoystickNavigation.DeactivateCursor();

                // With joystick, CloseMapPressed leaves the pause state on, so this leaves pause
                // and raises OnBackFromPausePressed.
                BackfromPausePressed();
            }
        }
        else
        {

            if (m_oOptions.InputType == TBR.InputType.JOYSTICK)
            {
                // The teleport was declined: reopen the option canvas and rebuild the map
                // navigation that MapTeleportPressed tore down, so the map is usable again.
                m_oOptionCanvas.PlayIn();
                m_bPauseShowed = true;

                // Update spawn point if input type joystick!
                m_oMapSpawnPointManager.UpdateSpawnPoint();

                m_oMapExitSelectable.ShowAndActivate();

                m_oJoystickNavigation.ActivateCursor(false);
                m_oMapNavigator.SetupNavigator();
            }
            else if (m_oOptions.InputType == TBR.InputType.TOUCH) // Only show in touch mode
            {
                m_oJoystickNavigation.ActivateCursor(true);
            }
        }
    }

    #endregion

    #region InputTutorial

    /// <summary>
    /// Inputs the tutorial pressed.
    /// </summary>
    public void InputTutorialPressed()
    {
        if (OnInputTutorialPressed != null)
        {
            OnInputTutorialPressed();
        }
    }

    #endregion

    #region Joystick Disconnected

    /// <summary>
    /// Joysticks the changed.
    /// </summary>
    /// <param name="oDevice">O device.</param>
    /// <param name="bUnknowDevice">If set to <c>true</c> b unknow device.</param>
    private void JoystickChanged(InControl.UnityInputDevice oDevice, bool bUnknowDevice)
    {

        // A null device is treated as the gamepad being unplugged. It pauses only while playing
        // with joystick input. Any other change, including a reconnect, clears the pending flag.
        if (oDevice == null && !m_bPauseShowed && m_oOptions.InputType == TBR.InputType.JOYSTICK)
        {

            if (m_oMaskManager.IsInGodState)
            {
                m_bJoystickDisconnected = true;
            }
            else
            {
                // Pause is not showing here, so this call always goes to the pause branch rather
                // than back to play. The position and id are not used on this path.
                JoystickGoToPauseOrPlay(Vector3.zero, 0);
            }
        }
        else
        {
            m_bJoystickDisconnected = false;
        }
    }

    #endregion

    #region STEAM OVERLAY

    /// <summary>
    /// Updates this instance.
    /// </summary>
    private void Update()
    {
        // Runs every frame: while the overlay flag is set, any return from pause (for example by
        // the pause key) pauses again at once. The flag is set only when the overlay opened while
        // pause was already shown, and is cleared when the overlay closes.
        if (m_bForceOverlayShowed && !m_bPauseShowed)
        {
            GoToPausePressed();
        }
    }

    /// <summary>
    /// Raises the steam overlay event.
    /// </summary>
    /// <param name="bActive">If set to <c>true</c> b active.</param>
    private void OnSteamOverlay(bool bActive)
    {
        if (bActive)
        {
            if (!m_bPauseShowed)
            {
                if (m_oMaskManager.IsInGodState)
                {
                    // The pause menu is not opened during GOD mode. The request is stored and
                    // carried out by OnGodModeFinished.
                    m_bExitGodModeSteamOvelay = true;
                }
                else
                {
                    GoToPausePressed();
                }
            }
            else
            {
                // Pause is already showing, so nothing opens now. The flag makes Update keep the
                // game paused until the overlay reports it is closed.
                m_bForceOverlayShowed = true;
            }
        }
        else
        {
            m_bForceOverlayShowed = false;
        }
    }

    /// <summary>
    /// Called on GOD mode finished.
    /// </summary>
    private void OnGodModeFinished()
    {
        // Runs deferred pauses that were requested while in GOD mode, either by a gamepad unplug
        // or by the overlay opening. Both flags are cleared first, so the pause opens only once
        // even if both were set.
        if (m_bJoystickDisconnected || m_bExitGodModeSteamOvelay)
        {
            m_bJoystickDisconnected = false;
            m_bExitGodModeSteamOvelay = false;
            GoToPausePressed();
        }
    }

    #endregion

    #endregion
}
