using LantaRa;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script will manage everything about the map inside the game
/// ... First, we need to compute the position of tramp icon
/// -> For that, Scale of the Background need to be 1
/// -> Than, we need the positions of the background (min/max) (ex. World)
/// -> After that, we search the tramp position inside the world (actually, World is a square box (+-20/+-20))
/// -> We found than the position of the tramp inside the background (ratio computation)
/// -> When we found the position, we simply setup the tramp RectTransform to the desired position
/// 
/// -> We need also to limit the position of the camera (the player cannot see outside the map (outside the BG)
/// 
/// ... For the collectables, they are basically the same, we dont uncover the collectable until the player found it
/// 
/// </summary>



public class GUI_Map : MonoBehaviour
{
    /// <summary>
    /// Save key set once the map is unlocked by the tutorial trigger.
    /// </summary>
    public static string MapUnlockedKey
    {
        get { return ms_sMapUnlockedKey; }
    }
    public static string MapSeenKey
    {
        get { return ms_sMapSeenKey; }
    }
    public static string MapGamePad
    {
        // Per-input-mode seen keys, e.g. "MapSeen_GamePad" and "MapSeen_MouseAndKeyboard", so the
        // map tutorial is tracked separately per control scheme.
        get { return ms_sMapSeenKey + ms_sMapGamePad; }
    }
    public static string MapMouseAndKeyboard
    {
        get { return ms_sMapSeenKey + ms_sMapMouseAndKeyboard; }
    }

    //--------
    // STATIC VARIABLES
    //--------
    private static string ms_sMapUnlockedKey = "MapUnlocked";
    private static string ms_sMapSeenKey = "MapSeen";
    private static string ms_sMapGamePad = "_GamePad";
    private static string ms_sMapMouseAndKeyboard = "_MouseAndKeyboard";

    private static Color ms_cCollectableFilled = new Color(1f, 0.68f, 0f, 1f);
    private static Color ms_cKeyTaken = new Color(1f, 0.68f, 0f, 1f);

    //--------
    // PUBLIC VARIABLES
    //--------
    [SerializeField]
    private GameObject m_oTramp;
    [SerializeField]
    private GameObject m_oTrampMap;

    [SerializeField]
    private MapLevelData[] ma_kLevels;

    [Serializable]
    public class MapLevelData
    {
        //--------
        // PUBLIC VARIABLES
        //--------
        public string LevelName
        {
            get { return m_sLevelName; }
        }
        public Vector2 CameraPosition
        {
            get { return m_vCameraPosition; }
        }
        public Image CollectableImage
        {
            get { return m_imgCollectable; }
        }
        public Image[] Keys
        {
            get { return ma_imgKeys; }
        }

        //--------
        // PRIVATE VARIABLES
        //--------
        [SerializeField]
        [Header("Level Name")]
        private string m_sLevelName;

        [Header("Camera")]
        [SerializeField]
        private Vector2 m_vCameraPosition;

        [Header("World Edges")]
        [SerializeField]
        private float m_fWETop;
        [SerializeField]
        private float m_fWERight;
        [SerializeField]
        private float m_fWEBottom;
        [SerializeField]
        private float m_fWELeft;

        [Header("Map Edges")]
        [SerializeField]
        private float m_fMETop;
        [SerializeField]
        private float m_fMERight;
        [SerializeField]
        private float m_fMEBottom;
        [SerializeField]
        private float m_fMELeft;

        [Header("Collectable")]
        [SerializeField]
        private Image m_imgCollectable;

        [Header("Keys")]
        [SerializeField]
        private Image[] ma_imgKeys;

        //--------
        // PUBLIC METHODS
        //--------
        public Vector2 GetMapPosition(Vector2 vWorldPos)
        {
            float fWorldPosXRatio = Mathf.InverseLerp(m_fWELeft, m_fWERight, vWorldPos.x);
            float fWorldPosYRatio = Mathf.InverseLerp(m_fWETop, m_fWEBottom, vWorldPos.y);

            Vector2 vReturnPosition = new Vector2(fWorldPosXRatio, fWorldPosYRatio);
            vReturnPosition.x = Mathf.Lerp(m_fMELeft, m_fMERight, vReturnPosition.x);
            vReturnPosition.y = Mathf.Lerp(m_fMETop, m_fMEBottom, vReturnPosition.y);

            return vReturnPosition;
        }
    }

    //--------
    // PRIVATE METHODS
    //--------
    private void Awake()
    {
        for (int i = 0; i < ma_kLevels.Length; i++)
        {
            // Compute collectable
            UpdateCollectableFill(ma_kLevels[i].LevelName, ma_kLevels[i].CollectableImage);

            // Compute collected keys
            if (ma_kLevels[i].Keys != null)
            {
                for (int j = 0; j < ma_kLevels[i].Keys.Length; j++)
                {
                    UpdateKey(ma_kLevels[i].LevelName, ma_kLevels[i].Keys[j]);
                }
            }
        }
    }

    /// <summary>
    /// Centres the map and places the player icon only for the level whose name matches the active
    /// scene; other scenes leave positions unchanged.
    /// </summary>
    private void OnEnable()
    {
        for (int i = 0; i < ma_kLevels.Length; i++)
        {
            if (ma_kLevels[i].LevelName == UnityEngine.SceneManagement.SceneManager.GetActiveScene().name)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = ma_kLevels[i].CameraPosition;
                m_oTrampMap.gameObject.GetComponent<RectTransform>().anchoredPosition = ma_kLevels[i].GetMapPosition(new Vector2(m_oTramp.transform.position.x, m_oTramp.transform.position.y));

                // Compute collectable
                UpdateCollectableFill(ma_kLevels[i].LevelName, ma_kLevels[i].CollectableImage);

                // Compute collected keys
                if (ma_kLevels[i].Keys != null)
                {
                    for (int j = 0; j < ma_kLevels[i].Keys.Length; j++)
                    {
                        UpdateKey(ma_kLevels[i].LevelName, ma_kLevels[i].Keys[j]);
                    }
                }

                break;
            }
        }
    }

    /// <summary>
    /// Fill is collected divided by total, e.g. 3 of 4 gives 0.75; the highlight colour is applied
    /// only at 1 or more. Zero collected skips the division, avoiding a zero total.
    /// </summary>
    private void UpdateCollectableFill(string sName, Image imgToFill)
    {
        float fRes = 0.0f;
        float fCount = CollectableManager.LevelCollectableCollected(sName);
        if (fCount > 0.0f)
        {
            fRes = fCount / CollectableManager.LevelCollectableCount(sName);
            if (fRes >= 1.0f)
            {
                imgToFill.color = ms_cCollectableFilled;
            }
        }
        imgToFill.fillAmount = fRes;
    }

    /// <summary>
    /// A key is taken when its save flag is non-zero; the key is identified by level name plus the
    /// icon's GameObject name, so icon names must match the saved key names. The colour is never
    /// reset back.
    /// </summary>
    private void UpdateKey(string sLevelName, Image iKey)
    {
        bool bRes = (SaveLoad.GetInt(sLevelName + iKey.gameObject.name + KeyManager.KeyOwnedSave, 0) == 0);
        if (!bRes)
        {
            iKey.color = ms_cKeyTaken;
        }
    }
}
