/*
 * Drives the story menu: it plays a localized intro movie that can be skipped, opens and closes
 * memory chapters with voice-over, and unlocks chapter buttons from saved flags. A saved
 * unseen-memory counter is decremented the first time each chapter or the intro is viewed, and it
 * is shown in a badge. With joystick input, the selection is moved into an open chapter, the
 * chapter scrolls with the vertical axis, and the earlier selection comes back on close.
 */
using UnityEngine;
using UnityEngine.UI;
using LantaRa;
using TBR;

/// <summary>
/// - Added backup intro
/// - Intro can be skipped by pressing any key, even space or mouse click
/// </summary>

public class GUI_StoryMenu : MonoBehaviour
{
    private const float mk_fScrollSpeed = 500f;
    private const float mk_fYLimit = 427f;
    private const float m_kfDuration = 26f;

    [SerializeField]
    private GameObject              m_oStoryMenu    = null;
    [SerializeField]
    private GameObject              m_oStoryPopUp   = null;
    [SerializeField]
    private GameObject[]            m_aoStoryChapters = null;
    [SerializeField]
    private Button[]                m_aoStoryButtons = null;
    [SerializeField]
    private string[]                m_asStoryVO = null;
    [SerializeField]
    private Text                    m_tStoryCounter = null;  // Display the remaining count to see

    [SerializeField]
    private GUI_Options             m_oGUIOption = null;

    [Header("Standalone")]
    [SerializeField]
    private GUI_ButtonNavigation    m_oChapterFirstSelectable = null;       // Will setup the 1st selectable of the chapter
    [SerializeField]
    private RectTransform[]         m_aoScrollCanvas = null;                // Will be use for scrolling chapter
    [SerializeField]
    private float[]                 m_afScrollLimits = null;                // Given 'cause of different heights of chapter
    [SerializeField]
    private JoystickNavigation      m_oJoystickNavigation = null;           // Stand alone navigation system
    /// <summary>
    /// Cached once in Start, then used each time a chapter opens to place the joystick selection.
    /// </summary>
    private Vector3                 m_v3ChapterFirstSelectable = Vector3.zero;
    /// <summary>
    /// Index of the open chapter, or -1 when none is open.
    /// </summary>
    private int                     m_iChapterShown = -1;
    /// <summary>
    /// Set only when a chapter opens with joystick input, so Update only scrolls when
    /// m_iChapterShown is a valid index.
    /// </summary>
    private bool                    m_bChapterShowed = false;
    private GUI_ButtonNavigation    m_oLastSelectable;
    private Vector3                 m_v3LastSelectable;

    [System.Serializable]
    private class MovieTextureToLang {
        /// <summary>
        /// Compared with the current language name in upper case, so this value must also be upper
        /// case to match.
        /// </summary>
        public string       m_sLang = "";       // Will be used as key with current localization langue
        public MovieTexture m_oIntro = null;
    }

    [Header("Intro")]
    [SerializeField]
    private Image           m_oBackground = null;
    [SerializeField]
    private RawImage        m_oRawImage = null;
    [SerializeField]
    private MovieTexture    m_oDefaultIntro = null;         // Will be used as back up if lang don't have intro
    [SerializeField]
    private MovieTextureToLang[] m_aoIntro = null;

    private bool            m_bWatchingIntro = false;
    private float           m_fTime;
    private bool            m_bWaitUp = false;
    private MovieTexture    m_oCurrentLangIntro;

    /// <summary>
    /// Hides any chapter left active, sets the button states, hides the menu, popup and intro
    /// background, and picks the intro movie for the current language.
    /// </summary>
    private void Awake() {
        foreach(GameObject go in m_aoStoryChapters) {
            if(go != null && go.activeInHierarchy) {
                go.SetActive(false);
            }
        }
        SetupStoryButtons();
        m_oStoryMenu.SetActive(false);
        m_oStoryPopUp.SetActive(false);
        m_oBackground.gameObject.SetActive(false);
        m_oCurrentLangIntro = GetMovieTextureLocalized();
        // If neither a language entry nor the default intro is set, the raw image keeps its
        // texture.
        if(m_oCurrentLangIntro != null) {
            m_oRawImage.texture = m_oCurrentLangIntro;
        }
    }

    /// <summary>
    /// Buttons are rebuilt whenever saved settings are reset; OnDisable removes the same handler so
    /// it is not called on a disabled menu.
    /// </summary>
    private void OnEnable() {
        SaveLoad.ResetSettingsCallback += SetupStoryButtons;
    }

    private void OnDisable() {
        SaveLoad.ResetSettingsCallback -= SetupStoryButtons;
    }

    private void Start() {
        // Only filled when still zero, so the position is not taken again once set.
        if(m_v3ChapterFirstSelectable == Vector3.zero) {
            m_v3ChapterFirstSelectable = m_oChapterFirstSelectable.gameObject.transform.position;
        }
    }

    private void Update() {
        if(m_bWatchingIntro) {
            // It runs before the flag below is cleared, so the input that started the intro can't
            // skip it on the same frame.
            CheckStopIntro();
            if(m_bWaitUp && !Input.anyKey)      // To avoid quitting it directly
                                                    // Intro can be skipped by pressing any key, even space or mouse click
                m_bWaitUp = false;
        }
        else if(m_bChapterShowed && m_oGUIOption.InputType == InputType.JOYSTICK) {
            ComputeNavigation();
        }
    }

    #region Public Methods
    /// <summary>
    /// Repeated calls while the intro plays are ignored; m_bWaitUp stays set until every key is
    /// released.
    /// </summary>
    public void PlayIntro() {
        if(!m_bWatchingIntro) {
            m_bWatchingIntro = true;
            m_bWaitUp = true;
            CheckUnseenCounter(StoryChapterName.MEMORY_INTRO.ToString() + "_Seen");
        }
    }

    public void ShowChapter(int iChapter) {
        if(iChapter >= m_aoStoryChapters.Length) {
            return;
        }
        if(m_aoStoryChapters[iChapter] != null) {
            // For example, iChapter 0 uses the enum value at 1 for its seen key.
            StoryChapterName eName = (StoryChapterName)(iChapter + 1);  // This because we have MEMORY_INTRO at the start of StoryChapterName
            CheckUnseenCounter(eName.ToString() + "_Seen");
            m_aoStoryChapters[iChapter].SetActive(true);
            AudioManager.PlayVO(m_asStoryVO[iChapter] + "EN");
            m_iChapterShown = iChapter;
            if(m_oGUIOption.InputType == InputType.JOYSTICK) {
                // The current selection and its position are saved so CloseChapter can restore
                // them.
                m_oLastSelectable = m_oJoystickNavigation.GetCurrentSelectable();
                m_v3LastSelectable = m_oLastSelectable.transform.position;
                m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oChapterFirstSelectable , m_v3ChapterFirstSelectable, true);
                m_bChapterShowed = true;
            }
        }
    }

    /// <summary>
    /// Resets the chapter state and restarts music even when no chapter was open.
    /// </summary>
    public void CloseChapter() {
        if(m_iChapterShown >= 0 && m_iChapterShown < m_aoStoryChapters.Length && m_aoStoryChapters[m_iChapterShown] != null) {
            m_aoStoryChapters[m_iChapterShown].SetActive(false);
            AudioManager.StopVO();
            if(m_oGUIOption.InputType == InputType.JOYSTICK) {
                m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oLastSelectable, m_v3LastSelectable, true);
            }
        }
        m_bChapterShowed = false;
        m_iChapterShown = -1;
        m_oGUIOption.PlayMusicIfEnabled();
    }
    #endregion

    #region Scroll
    private void ComputeNavigation() {
        // The vertical axis is multiplied by the navigation's invert value; for example, axis 1,
        // invert 1, deltaTime 0.02 gives -1 × 500 × 0.02 = -10 units on y.
        float fValue = Input.GetAxis(m_oJoystickNavigation.Vertical) * m_oJoystickNavigation.VerticalInvertedValue;
        Vector2 v2Pos = m_aoScrollCanvas[m_iChapterShown].anchoredPosition;
        v2Pos.y += -fValue * mk_fScrollSpeed * Time.deltaTime;
        // Keeps the scroll between 0 and the chapter's own limit, since chapters differ in height.
        v2Pos.y = Mathf.Clamp(v2Pos.y, 0f, m_afScrollLimits[m_iChapterShown]);
        m_aoScrollCanvas[m_iChapterShown].anchoredPosition = v2Pos;
    }
    #endregion

    #region Story Buttons
    public void SetupStoryButtons() {
        for(int cpt = 0; cpt < m_aoStoryButtons.Length; cpt++) {
            // Button cpt reads the unlock key named after enum value cpt with no offset, unlike
            // ShowChapter, so button 0 pairs with the intro's enum value.
            StoryChapterName eName = (StoryChapterName)cpt;
            if(SaveLoad.GetInt(eName.ToString(), 0) == 0) {
                m_aoStoryButtons[cpt].interactable = false;
            }
            else {
                m_aoStoryButtons[cpt].interactable = true;
            }
        }
        UpdateUnseenCounter();
    }

    /// <summary>
    /// Only the first view of a key counts: for example, counter 3 and an unseen key give 2 and
    /// mark the key, and a second view changes nothing. The key is marked even when the counter is
    /// already 0, and the counter never goes below 0.
    /// </summary>
    private void CheckUnseenCounter(string sKey) {
        if (SaveLoad.GetInt(sKey, 0) == 0) {
            int iCounter = SaveLoad.GetInt(GameManager.KeyUnseenMemory, 0);
            if (iCounter > 0) {
                iCounter--;
                SaveLoad.SetInt(GameManager.KeyUnseenMemory, iCounter);
                UpdateUnseenCounter();
            }
            SaveLoad.SetInt(sKey, 1);
        }
    }

    private void UpdateUnseenCounter() {
        int iCounter = SaveLoad.GetInt(GameManager.KeyUnseenMemory, 0);
        if(iCounter > 0) {
            // The badge is the text's parent object, shown only while the count is above zero.
            m_tStoryCounter.transform.parent.gameObject.SetActive(true);
            m_tStoryCounter.text = iCounter.ToString();
        }
        else {
            m_tStoryCounter.transform.parent.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Intro Methods
    /// <summary>
    /// The first call after PlayIntro shows the background, resets the timer and starts the movie
    /// and its audio. Later calls skip nothing until m_bWaitUp is cleared, and then stop on any key
    /// or once 26 seconds have passed.
    /// </summary>
    private void CheckStopIntro() {
        if(!m_oBackground.gameObject.activeInHierarchy) {
            m_oBackground.gameObject.SetActive(true);
            m_fTime = 0f;
            m_oCurrentLangIntro.Play();
            m_oGUIOption.PlayIntroAudio(m_oCurrentLangIntro.audioClip);
        }
        else if(!m_bWaitUp) {
            if(m_fTime < m_kfDuration && Input.anyKey) {
                StopWatchingIntro();
            }
            else if(m_fTime >= m_kfDuration) {
                StopWatchingIntro();
            }
            else {
                // Unscaled time keeps the intro timer running even when the game's time scale is
                // changed or 0.
                m_fTime += Time.unscaledDeltaTime;
            }
        }
    }

    private void StopWatchingIntro() {
        m_oCurrentLangIntro.Stop();
        m_oGUIOption.StopIntroAudio(true);
        m_oBackground.gameObject.SetActive(false);
        m_bWatchingIntro = false;
    }

    /// <summary>
    /// The first entry whose language matches wins; with no match the default intro is returned.
    /// </summary>
    private MovieTexture GetMovieTextureLocalized() {
        string sLang = LocalizationManager.CurrentLanguage.ToString().ToUpper();
        for(int cpt = 0; cpt < m_aoIntro.Length; cpt++) {
            if(m_aoIntro[cpt].m_sLang == sLang) {
                return m_aoIntro[cpt].m_oIntro;
            }
        }
        return m_oDefaultIntro;
    }
    #endregion
}
