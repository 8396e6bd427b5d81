/*
 * Runs one level's flow: a state machine over Start, Play, Pause, Cinematic and EndLevel that
 * plays an optional localized intro movie, then hands control to gameplay and raises game events
 * for other components. Unity's Start builds the machine, finds the loader objects, disables input
 * and creates three AudioFade components that carry level music, god-mode music and voice-over. A
 * stored first-play flag decides whether the intro is chosen and when the loading screen fades
 * out, and RespawnCompleted sets that flag and turns input back on. Music is swapped on god mode,
 * muted or restored from the options menu, and ducked under voice-over. Losing window focus runs
 * the pause effects without changing state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using LantaRa;
using LantaRa.InputSystem;

public class GameManager : FSM {
    #region DELEGATES
    public delegate void GameEvent();

    public delegate void MusicEvent( bool bMusicOn );
    #endregion

    #region EVENTS
    
    public event GameEvent OnGameStarted;

    public event GameEvent OnGameFinished;

    public event GameEvent OnGameRestarted;

    public event GameEvent OnGameStopped;

    public event GameEvent OnPause;

    public event GameEvent OnUnPause;

    /// <summary>
    /// Raised by LoadLevel after music has stopped and before the loading coroutine starts.
    /// </summary>
    public event GameEvent OnLoadLevelRequest;
    
    /// <summary>
    /// Forwarded from the options menu after this class has already muted or replayed the level
    /// music.
    /// </summary>
    public event MusicEvent OnMusicChange;

    public event MusicEvent OnSoundChange;

    #endregion

    #region CONSTANTS
    private const string mk_sGodMusicName = "mx_god_mode";
    private const string mk_sTransitionAudioName = "sfx_transition";
    /// <summary>
    /// Key of the first-play flag: it reads 0 until RespawnCompleted stores 1, and while it is 0 an
    /// intro movie is chosen and the loading fade-out waits for the first respawn.
    /// </summary>
    private const string mk_sFirstPlay = "FirstPlayCinematic";
    private static string mk_sIntro = "TBR_INTRO";
	
    /// <summary>
    /// Counter that StartUpdate raises by one each time the intro movie begins.
    /// </summary>
    private static string ms_sKeyUnseenMemory = "GUI_Unseen_memories";
  
    /// <summary>
    /// Longest time in seconds that StartUpdate lets the intro run, measured with unscaled time so
    /// a changed time scale does not stretch it.
    /// </summary>
    private const float m_kfDuration = 26f;
    private const string m_csFSM_Start = "Start";
    private const string m_csFSM_Play = "Play";
    private const string m_csFSM_Pause = "Pause";
    private const string m_csFSM_Cinematic = "Cinematic";
    private const string m_csFSM_EndLevel = "EndLevel";

    private const string mk_sKeeper = "Keeper";

    #endregion

    #region ATTIBUTES

    #region INSPECTOR
    [SerializeField] private bool m_bAvoidLoadBoot = false;
    [SerializeField] private ShaderVariantCollection m_oSVCollection = null;
    [SerializeField] private GUI_IngameMenu m_oIngameMenu = null;
    [SerializeField] private Cinematic m_oFirstTimeCinematic = null;
    [SerializeField] private Transform m_oInitialCameraTarget = null;
    [SerializeField] private string m_sLevelMusicGroupName = string.Empty;
    [SerializeField] private InputManager m_oInputSystem = null;

    [SerializeField] private GUI_Options m_oOptions = null;

    [SerializeField] private RawImage m_oRawImage = null;
    [SerializeField] private MovieTexture m_oDefaultIntro = null;

    /// <summary>
    /// Pairs a language string with its intro movie; m_sLang is compared exactly against the
    /// upper-cased current language, so entries must be written in upper case.
    /// </summary>
    [System.Serializable]
    class MovieTextureToLang
    {
        public string m_sLang = string.Empty;
        public MovieTexture m_oIntro = null;
    }

    [SerializeField] private MovieTextureToLang[] m_aoIntro = null;
    #endregion

    #region REGULAR

    private AudioFade m_oLevelMusicFade = null;
    private AudioFade m_oGodMusicFade = null;
    private AudioFade m_oVOMusicFade = null;
    /// <summary>
    /// Set by StartCinematic and cleared by StopCinematic; while true, RespawnCompleted leaves
    /// input off.
    /// </summary>
    private bool m_bCinematicExecuting = false;
    private LevelLoader m_oLoading = null;
    private Loading m_oLoadingGraphics = null;
    private float m_fTime = 0f;
    /// <summary>
    /// Non-null only while an intro is pending or playing; StartUpdate uses it to choose between
    /// playing the movie and going straight to Play.
    /// </summary>
    private MovieTexture m_oCurrentLangIntro = null;
    /// <summary>
    /// Music group currently in use; it starts as the inspector group and
    /// SetAndPlayCurrentLevelMusic or RestorDefaultLevleMusic can change it.
    /// </summary>
    private string m_sCurrentLevelMusic = null;

    #endregion

    #region ACCESSORS
    private Keeper m_oKeeper = null;
    private bool m_bGameStarted = false;
    /// <summary>
    /// Set by PauseExit so that the next PlayEnter skips reloading the spawn point.
    /// </summary>
    private bool m_bCameFromPause = false;
    private bool m_bGodState = false;
    /// <summary>
    /// While true, god mode changes only the menu and the flag and leaves the music alone.
    /// </summary>
    private bool m_bFinalBoss = false;
    #endregion

    #region STATICS
    /// <summary>
    /// Copied from Time.deltaTime in Update before the state machine runs, so state callbacks and
    /// other scripts read the same value for the frame.
    /// </summary>
    public static float s_fDeltaTime = 0f;
	public static ShaderVariantCollection s_oSVCollection = null;
    #endregion

    #endregion

    #region PROPERTIES
    public bool GameStarted {
        get { return m_bGameStarted; }
    }

    /// <summary>
    /// Example: if the current language prints as En, the result is "TBR_INTRO_EN.mp4".
    /// </summary>
    public static string Intro {
        get
        {
		    string sIntro = mk_sIntro;
		    sIntro += "_" + LocalizationManager.CurrentLanguage.ToString().ToUpper();
		    sIntro += ".mp4";

		    return sIntro;
        }
    }

    public static string KeyUnseenMemory {
        get { return ms_sKeyUnseenMemory; }
    }
    #endregion

    #region METHODS

    #region UNITY_METHODS
    /// <summary>
    /// Relies on m_oKeeper having been found in Awake, which Unity runs before OnEnable on the same
    /// object.
    /// </summary>
    void OnEnable()      
    {
        m_oKeeper.MaskManager.OnGodModeStarted += GodModeStarted;
        m_oKeeper.MaskManager.OnGodModeFinished += GodModeFinished;
        
        m_oOptions.OnMusicChange += MusicChanged;
        m_oOptions.OnSoundChange += SoundChanged;
    }

    void OnDisable()
    {
        m_oKeeper.MaskManager.OnGodModeStarted -= GodModeStarted;
        m_oKeeper.MaskManager.OnGodModeFinished -= GodModeFinished;
        
        m_oOptions.OnMusicChange -= MusicChanged;
        m_oOptions.OnSoundChange -= SoundChanged;
    }

    #region INIT
    void Awake() {
        m_oKeeper = FindObjectOfType<Keeper>();

        m_oRawImage.gameObject.SetActive(false);
        Accelerometer.Stop();
    }
    /// <summary>
    /// Crossfades over one second from level music to the god-mode track with a transition sound,
    /// then sets m_bGodState so that later PlayLevelMusic calls pick the god track.
    /// </summary>
    void GodModeStarted()
    {
        if (m_oIngameMenu != null)
        {
            m_oIngameMenu.ShowGodModeMenu();
        }

        if (!m_bFinalBoss)
        {
            m_oGodMusicFade.PlayAndFadeIn(GameManager.mk_sGodMusicName, Vector3.zero, 1.0f, 0, true);
            AudioManager.PlaySound(GameManager.mk_sTransitionAudioName, Vector3.zero, true);
            m_oLevelMusicFade.FadeOutAndStop(1.0f);
        }

        m_bGodState = true;
    }

    void GodModeFinished()
    {
        if (m_oIngameMenu != null)
        {
            m_oIngameMenu.ShowNormalModeMenu();
        }
        
        if (!m_bFinalBoss)
        {
            m_oLevelMusicFade.PlayAndFadeIn(m_sCurrentLevelMusic, Vector3.zero, 1.0f, 0, true);
            AudioManager.PlaySound(GameManager.mk_sTransitionAudioName, Vector3.zero, true);
            m_oGodMusicFade.FadeOutAndStop(1.0f);
        }

        m_bGodState = false;
    }
  
    /// <summary>
    /// Order matters: the intro is chosen before the machine is built, because StartUpdate reads
    /// m_oCurrentLangIntro, and the AudioFade components must exist before any music call.
    /// </summary>
    protected override void Start() {
        base.Start();

        if ( SaveLoad.GetInt( GameManager.mk_sFirstPlay, 0 ) == 0 )
        {
            m_oCurrentLangIntro = GetMovieTextureLocalized();
            if (m_oCurrentLangIntro != null)
            {
                m_oRawImage.texture = m_oCurrentLangIntro;
            }
        }
        
        // Set current level to save file
        SaveLoad.SetString( Savenames.LatestPlayedLevel, SceneManager.GetActiveScene().name );
        
        // Deactivate input on Intro
        m_oKeeper.InputSystem.DeactivateInput();

        // Create States
        CreateFSM(); 

        // The inspector's collection is warmed up. Warm-up runs at most once because of the
        // isWarmedUp check.
        if (m_oSVCollection != null && !m_oSVCollection.isWarmedUp ) {
            m_oSVCollection.WarmUp();
        }

        m_oLoading = FindObjectOfType<LevelLoader>();
        m_oLoadingGraphics = FindObjectOfType<Loading>();

        // After the first play the loading screen fades out here; on the first play
        // RespawnCompleted does it instead.
        if ( SaveLoad.GetInt( GameManager.mk_sFirstPlay, 0 ) != 0 )
        {
            m_oLoadingGraphics.FadeOut();
        }

        m_oInputSystem.SetInputState( eInputState.HUMANSTATE );

        m_oLevelMusicFade = gameObject.AddComponent<AudioFade>();
        m_oGodMusicFade = gameObject.AddComponent<AudioFade>();
        m_oVOMusicFade = gameObject.AddComponent<AudioFade>();       

        m_sCurrentLevelMusic = m_sLevelMusicGroupName;

        // With an intro pending, level music waits until the intro ends or is skipped and
        // StartUpdate calls PlayLevelMusic.
        if ( m_oCurrentLangIntro == null )
        {
            m_oLevelMusicFade.PlayAndFadeIn( m_sCurrentLevelMusic, Vector3.zero, 1.0f, 0, true );
        }

        gameObject.AddComponent<RateApp>().RateThisAppDialog();
    }
    #endregion

    #region UPDATES
    protected override void Update() {
        s_fDeltaTime = Time.deltaTime;
        base.Update();        
    }
    #endregion

    #endregion GAME_LOGIC

    #region GAMEPLAY

    /// <summary>
    /// Restarts the whole level from the Start state when no respawn is possible, otherwise
    /// respawns in place.
    /// </summary>
    public void CheckRestart() {
        if ( !m_oKeeper.RespawnManager.CanBeRespawned() ) {
            Restart();
        } else {
            m_oKeeper.RespawnManager.Respawn();            
        }
    }

    /// <summary>
    /// The level is over: EndLevel raises OnGameFinished.
    /// </summary>
    public void EndLevel() {
        GoToState( m_csFSM_EndLevel );
    }

    /// <summary>
    /// Stops both music fades at once, lets listeners react, then fades in the loading screen
    /// before the scene load begins.
    /// </summary>
    public void LoadLevel( string sLevelToLoad ) {
        if ( m_oIngameMenu != null )
        {
            m_oIngameMenu.HideInGame();
        }
        StopLevelMusic();
        m_oGodMusicFade.FadeOutAndStop(0.0f);
        
        if ( OnLoadLevelRequest != null ) {
            OnLoadLevelRequest();
        }

        StartCoroutine( LaunchMidLevel( sLevelToLoad ) );
    }
    
    public void StopLevelMusic()
    {
        m_oLevelMusicFade.FadeOutAndStop( 0.0f );
    }

    public void FadeOutLevelMusic( float fTime )
    {
        m_oLevelMusicFade.FadeOutAndStop( fTime );
    }
	

    // MUSIC/SOUND
    private void MusicChanged( bool bMusicOn ) {

        // Turning music on unmutes the current group and replays it, which picks the god track
        // instead while god mode is on; turning it off only mutes the level group.
        if ( bMusicOn ) {

            AudioManager.UnMuteSound( m_sCurrentLevelMusic );

            PlayLevelMusic();
        }
        else {
            AudioManager.MuteSound( m_sCurrentLevelMusic );
        }

        if ( OnMusicChange != null ) {
            OnMusicChange( bMusicOn );
        }
    }

    /// <summary>
    /// Sound and music are separate switches: after muting or unmuting everything, the level music
    /// group is set back to match AudioManager.MusicOn.
    /// </summary>
    private void SoundChanged( bool bSoundOn ) {

        if ( !bSoundOn ) {
            AudioManager.MuteAll();

            if( AudioManager.MusicOn )
            {
                AudioManager.UnMuteSound( m_sCurrentLevelMusic );
            }
        } 
        else {
            AudioManager.UnmuteAll();

            if( !AudioManager.MusicOn )
            {
                AudioManager.MuteSound(m_sCurrentLevelMusic);
            }
        }

        if ( OnSoundChange != null ) {
            OnSoundChange( bSoundOn );
        }
    }
    
    /// <summary>
    /// Chooses the god track or the current level group from m_bGodState and fades it in over fTime
    /// seconds.
    /// </summary>
    public void PlayLevelMusic( float fTime = 1.0f )
    {
        if ( m_bGodState )
        {
            m_oGodMusicFade.PlayAndFadeIn( GameManager.mk_sGodMusicName, Vector3.zero, fTime, 0, true );
        }
        else
        {
            m_oLevelMusicFade.PlayAndFadeIn( m_sCurrentLevelMusic, Vector3.zero, fTime, 0, true );
        }
    }

    public void PlayLevelMusicWithPitch( float fTime, float fPitch )
    {
        m_oLevelMusicFade.PlayAndFadeIn(m_sCurrentLevelMusic, Vector3.zero, fTime, 0, true);
        m_oLevelMusicFade.SetPitch( fPitch );
    }

    /// <summary>
    /// Level music fades out over the same time the voice-over fades in; the handler added here
    /// removes itself on its first call, so it fires once per call.
    /// </summary>
    public void PlayVOFadeIn( string sVO, float fTime )
    {
        FadeOutLevelMusic(fTime);
        m_oVOMusicFade.OnAudioFadedIn += PlayVOChangeVolumeTransition;
        m_oVOMusicFade.PlayAndFadeIn( sVO, Vector3.zero, fTime, 0, true);
        
    }

    void PlayVOChangeVolumeTransition()
    {
        m_oVOMusicFade.OnAudioFadedIn -= PlayVOChangeVolumeTransition;
        AudioManager.PlayVOChangeVolumeTransition();
    }

    /// <summary>
    /// The handler removes itself after one fade-out completes; level music is faded back in over
    /// the same time unless the caller turns that off.
    /// </summary>
    public void StopVOFadeOut( float fTime, bool bReplayLevelMusic = true )
    {
        m_oVOMusicFade.OnAudioFadedOut += StopVO;

        m_oVOMusicFade.FadeOutAndStop( fTime);

        if (bReplayLevelMusic)
        {
            PlayLevelMusic(fTime);
        }
    }

    void StopVO()
    {
        m_oVOMusicFade.OnAudioFadedOut -= StopVO;
        AudioManager.StopVO(); 
    } 


    IEnumerator LaunchMidLevel( string sLevelToLoad )
    {
        m_oLoading.gameObject.SetActive( true );
        m_oLoadingGraphics.FadeIn( true );

        // Waits frame by frame until the loading screen is fully faded in, so the scene load
        // starts behind an opaque screen.
        while ( m_oLoadingGraphics.IsFading ) {
            yield return new WaitForEndOfFrame();
        }

        m_oLoading.LoadMidLevel( sLevelToLoad );
    }

    #endregion

    #region FSM
    /// <summary>
    /// Allowed moves: Start to Play or Cinematic, Play to Pause, Cinematic or EndLevel, and Pause,
    /// Cinematic and EndLevel back to Play; GoToState asks the base FSM for moves that are not
    /// registered here.
    /// </summary>
    private void CreateFSM() {

        // create states
        AddState( m_csFSM_Start, StartEnter, StartUpdate, StartExit );

        AddState( m_csFSM_Play, PlayEnter, null, null );
		        
        AddState( m_csFSM_Pause, PauseEnter, null, PauseExit );

        AddState( m_csFSM_Cinematic, null, null, null );

        AddState( m_csFSM_EndLevel, EndLevelEnter, null, null );
     
        // create transitions
        AddTransition( m_csFSM_Start, m_csFSM_Play );

        AddTransition(m_csFSM_Start, m_csFSM_Cinematic);

        AddTransition( m_csFSM_Play, m_csFSM_Pause );
        
        AddTransition( m_csFSM_Pause, m_csFSM_Play );

        // Only the move from Pause back to Start carries a callback, which raises OnGameStopped.
        AddTransition(m_csFSM_Pause, m_csFSM_Start, GameStopped);

        AddTransition(m_csFSM_Play, m_csFSM_Cinematic);

        AddTransition(m_csFSM_Cinematic, m_csFSM_Play);

        AddTransition( m_csFSM_Play, m_csFSM_EndLevel );

        AddTransition( m_csFSM_EndLevel, m_csFSM_Play );

        // entry state
        SetEntryState( m_csFSM_Start );
    }

    private void StartEnter() {
        m_bGameStarted = false;
    }

    /// <summary>
    /// Runs every frame in Start; the raw image's active state marks whether the intro has begun,
    /// so its first branch runs once per pass through Start.
    /// </summary>
    private void StartUpdate() {

        if ( m_oCurrentLangIntro != null )
        {
            if ( !m_oRawImage.gameObject.activeInHierarchy )
            {
                m_oRawImage.gameObject.SetActive(true);
                StopLevelMusic();
                m_oCurrentLangIntro.Play();

                m_oOptions.PlayIntroAudio( m_oCurrentLangIntro.audioClip );

                // The += inside the call stores the count plus one, for example 2 becomes 3.
                int iUnseenCount = SaveLoad.GetInt(ms_sKeyUnseenMemory, 0);
                SaveLoad.SetInt(ms_sKeyUnseenMemory, iUnseenCount += 1);

                SaveLoad.SetInt( ( StoryChapterName.MEMORY_INTRO ).ToString(), 1 );
            }
            else
            {
                // Any key before 26 seconds skips the intro; otherwise it ends once the timer
                // reaches 26 seconds, and both paths stop movie and audio and replay level music
                // before going to Play.
                if ( ( m_fTime < m_kfDuration )
                     && Input.anyKey )
                {
                    m_oCurrentLangIntro.Stop();
                    m_oOptions.StopIntroAudio();
                    PlayLevelMusic();
                    GoToPlay();
                }
                else
                {
                    if ( m_fTime >= m_kfDuration )
                    {
                        m_oCurrentLangIntro.Stop();
                        m_oOptions.StopIntroAudio();
                        PlayLevelMusic();
                        GoToPlay();
                    }
                    else
                    {
                        m_fTime += Time.unscaledDeltaTime;
                    }
                }
            }
        }
        else
        {
            GoToPlay();
        }
    }

    private void GoToPlay()
    {
        GoToState(m_csFSM_Play);
    }

    /// <summary>
    /// The menu handlers are added on every exit from Start, and Restart removes them before coming
    /// back, so one set stays attached per pass.
    /// </summary>
    private void StartExit() {
        if ( m_oIngameMenu != null )
        {
            m_oIngameMenu.OnPausePressed += GoToPause;
            m_oIngameMenu.OnBackFromPausePressed += BackToPlay;
            m_oIngameMenu.OnBackFromMapPressed += BackToPlayFromMap;
            m_oIngameMenu.OnBackFromtoMenuPressed += BackToMenu;
            m_oIngameMenu.OnMapPressed += ShowMap;

            // On the first play the in-game menu stays hidden here.
            if ( SaveLoad.GetInt( GameManager.mk_sFirstPlay, 0 ) != 0 )
            {
                m_oIngameMenu.ShowInGame();
            }
        }

        m_bGameStarted = true;
        m_bCameFromPause = false;

        if (OnGameStarted != null) {
            OnGameStarted();
        }

        if ( m_oCurrentLangIntro != null )
        {
            m_oRawImage.gameObject.SetActive(false);
            // The intro plays once a session; a restart goes straight to play.
            m_oCurrentLangIntro = null;
        }
    }

    /// <summary>
    /// Entering Play reloads the last spawn point unless the previous state was Pause; for example
    /// Cinematic to Play reloads, Pause to Play does not.
    /// </summary>
    private void PlayEnter() {
        if ( !m_bCameFromPause )
        {
            m_oKeeper.RespawnManager.LoadLastSpawnPointOnCurrentLevel();
        }

        m_bCameFromPause = false;
    }

    /// <summary>
    /// Also called directly by OnApplicationFocus, so it must not depend on the machine being in
    /// Pause.
    /// </summary>
    private void PauseEnter() {
        if ( OnPause != null ) {
            OnPause();
        }
        
        iTween.Pause();

        SaveLoad.Save( true );
    }

    private void PauseExit() {
        if (OnUnPause != null) {
            OnUnPause();
        }

        m_bCameFromPause = true;

        iTween.Resume();
    }

    private void GameStopped() {
        if (OnGameStopped != null) {
            OnGameStopped();
        }
    }

    private void EndLevelEnter() {
        if (OnGameFinished != null) {
            OnGameFinished();
        }        
    }
    
    /// <summary>
    /// True only while the pause effects were applied by focus loss rather than by the Pause state,
    /// so only focus regain may undo them.
    /// </summary>
    private bool m_bPausedByFocusLost = false;
    #endregion

    #region LOGIC
    /// <summary>
    /// Removes the handlers StartExit added before returning to Start, which runs StartExit's
    /// subscriptions again on the next exit.
    /// </summary>
    public void Restart() {
        if ( m_oIngameMenu != null )
        {
            m_oIngameMenu.OnPausePressed -= GoToPause;
            m_oIngameMenu.OnBackFromPausePressed -= BackToPlay;
            m_oIngameMenu.OnBackFromMapPressed -= BackToPlayFromMap;
            m_oIngameMenu.OnBackFromtoMenuPressed -= BackToMenu;
            m_oIngameMenu.OnMapPressed -= ShowMap;

            m_oIngameMenu.HideInGame();
        }

        ResetAndGoToState( m_csFSM_Start );
        m_bGameStarted = false;

        if (OnGameRestarted != null) {
            OnGameRestarted();
        }
    }

    public void ResetAndRestart()
    {
        ResetSavegame();
        Restart();
    }

    public void ResetSavegame() {
        SaveLoad.DeleteSave();
    }

    /// <summary>
    /// On the first completed respawn the first-play flag is stored, and the opening cinematic
    /// starts if both its camera target and cinematic are set; input then stays off, otherwise it
    /// is turned on unless a cinematic runs. The loading screen fades out here only on that first
    /// respawn.
    /// </summary>
    public void RespawnCompleted()
    {
        if (SaveLoad.GetInt(mk_sFirstPlay, 0) == 0)
        {
            SaveLoad.SetInt(mk_sFirstPlay, 1);

            if (m_oInitialCameraTarget != null && m_oFirstTimeCinematic != null)
            {
                m_oKeeper.CameraManager.ForceCameraPosition( m_oInitialCameraTarget.position );
                m_oFirstTimeCinematic.StartCinematic();
            }
            else if (!m_bCinematicExecuting)
            {
                m_oKeeper.InputSystem.ActivateInput();
            }

            m_oLoadingGraphics.FadeOut();
        }
        else if (!m_bCinematicExecuting)
        {
            m_oKeeper.InputSystem.ActivateInput();
        }
    }
    

    /// <summary>
    /// Linear search through m_aoIntro for the upper-cased language; with no match the default
    /// movie is returned, and if that is null no intro plays.
    /// </summary>
    private MovieTexture GetMovieTextureLocalized()
    {
        string sLang = LocalizationManager.CurrentLanguage.ToString().ToUpper();

        for (int i = 0; i < m_aoIntro.Length; i++)
        {
            if (m_aoIntro[i].m_sLang == sLang)
            {
                return m_aoIntro[i].m_oIntro;
            }
        }

        return m_oDefaultIntro;
    }

    #region OnApplicationFocus(bool focusStatus)
    /// <summary>
    /// Losing focus outside Pause applies the pause effects and sets the flag; regaining focus
    /// undoes them only when the flag is set. Losing focus while already in Pause does nothing.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus && !IsInState(m_csFSM_Pause))
        {
            PauseEnter();
            m_bPausedByFocusLost = true;
        }
        else
        {
            if (m_bPausedByFocusLost)
            {
                m_bPausedByFocusLost = false;
                PauseExit();
            }
        }
    }
    #endregion
    #region CALLBACKS

    private void GoToPause()
    {
        GoToState(m_csFSM_Pause);
    }

    private void BackToPlayFromMap()
    {
        // Leaving the map resumes play only for touch input; otherwise the game stays paused.
        if ( m_oOptions.InputType == TBR.InputType.TOUCH )
            GoToPlay();
    }

    private void BackToPlay()
    {
        GoToPlay();
    }

    public void BackToMenu()
    {
        LoadLevel(Savenames.MainMenu);
    }

    /// <summary>
    /// Opening the map pauses the game unless it is already paused.
    /// </summary>
    private void ShowMap()
    {
        if ( !IsInState( m_csFSM_Pause ) )
        {
            GoToPause();
        }
    }
    
    /// <summary>
    /// A different group fades the old one out over one second before switching; the same group is
    /// just faded in again over two seconds with the new pitch.
    /// </summary>
    public void SetAndPlayCurrentLevelMusic( string sLevelMusic, float fPitch )
    {
        if ( !m_sCurrentLevelMusic.Equals( sLevelMusic ) )
        {
            FadeOutLevelMusic(1.0f);
            m_sCurrentLevelMusic = sLevelMusic;
        }

        PlayLevelMusicWithPitch( 2.0f, fPitch );
    }

    /// <summary>
    /// Returns to the inspector music group at normal pitch, with the same one-second fade-out when
    /// the group changes.
    /// </summary>
    public void RestorDefaultLevleMusic()
    {
        if ( !m_sCurrentLevelMusic.Equals( m_sLevelMusicGroupName ) )
        {
            FadeOutLevelMusic( 1.0f );
            m_sCurrentLevelMusic = m_sLevelMusicGroupName;
        }

        PlayLevelMusicWithPitch( 1.0f, 1.0f );
    }

    public void EnableFinalBossAudio( bool bEnable )
    {
        m_bFinalBoss = bEnable;
    }

    public void StartCinematic()
    {
        m_bCinematicExecuting = true;
    }

    public void StopCinematic()
    {
        m_bCinematicExecuting = false;
    }

    #endregion
    #endregion

    #endregion
}
