/*
 * Shows one spawn point's saved progress on the map. Its save key is the level name followed by
 * this object's name, and the stored int, read as a MapSpawnPointStatus, sets whether the button
 * can be pressed and what colour the image has. MapSpawnPointManager calls UpdateStatus and
 * DisableSpawnPointOnMap on every point it found.
 */
using LantaRa;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MapSpawnPoint : MonoBehaviour
{
    //--------
    // PRIVATE VARIABLES
    //--------
    [SerializeField]
    private string m_sLevel;
    
    [SerializeField]
    private IngameUISelectable m_oSelectable;

    private Button m_oSpawnButton;
    private Image m_oSpawnImage;
    private MapSpawnPointStatus m_eCurrentStatus;

    //--------
    // PUBLIC METHODS
    //--------
    public string Level
    {
        get { return m_sLevel; }
    }

    //--------
    // PRIVATE METHODS
    //--------
    void Awake()
    {
        m_oSpawnButton = GetComponent<Button>();
        m_oSpawnImage = GetComponent<Image>();
    }

    //--------
    // OTHER METHODS
    //--------
    public void UpdateStatus()
    {
        ComputeStatus();
    }

    public void DisableSpawnPointOnMap()
    {
        // A hidden cursor means navigation by selectable, so the selectable is hidden only then
        // and only if both a button and a selectable exist.
        if (Cursor.visible == false)
        {
            if (m_oSpawnButton != null && m_oSelectable != null)
            {
                m_oSelectable.Hide();
            }
        }
    }

    private void ComputeStatus()
    {
        // Nothing changes when the level or object name is empty, since the save key would not
        // match.
        if (!string.IsNullOrEmpty(m_sLevel) && !string.IsNullOrEmpty(gameObject.name))
        {
            m_eCurrentStatus = (MapSpawnPointStatus)SaveLoad.GetInt(m_sLevel + gameObject.name, 0);

            switch (m_eCurrentStatus)
            {
                // Any status other than DONE locks the button and uses the unavailable colour.
                default:
                    if (m_oSpawnButton != null)
                    {
                        m_oSpawnButton.interactable = false;
                    }
                    if (m_oSpawnImage != null)
                    {
                        m_oSpawnImage.color = MapSpawnPointManager.SpawnPointUnavailable;
                    }
                    break;
                case MapSpawnPointStatus.DONE:
                    if (m_oSpawnButton != null)
                    {
                        m_oSpawnButton.interactable = true;
                        if (m_oSpawnImage != null)
                        {
                            m_oSpawnImage.color = MapSpawnPointManager.SpawnPointButton;
                        }
                        // With a hidden cursor, the selectable must be shown so that navigation
                        // can reach the now usable button.
                        if (Cursor.visible == false)
                        {
                            m_oSelectable.ShowAndActivate();
                        }
                    }
                    else if (m_oSpawnImage != null)
                    {
                        // A reached point that has no button only takes the available colour and
                        // can't be clicked.
                        m_oSpawnImage.color = MapSpawnPointManager.SpawnPointAvailable;
                    }
                    break;
            }
        }
    }
}
