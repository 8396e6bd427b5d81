/*
 * Unlocks the map the first time the TriggeredByLayer on this object reports a contact, then
 * starts the tutorial pulse on each map button effect that is active. The handler is attached in
 * OnEnable and detached in OnDisable.
 */
using LantaRa;
using UnityEngine;

public class MapTutorialCollider : MonoBehaviour
{
    [SerializeField]
    private GUI_MapButtonEffect m_scpMapGamePadTutorialEffect;
    [SerializeField]
    private GUI_MapButtonEffect m_scpMapMouseAndKeyboardTutorialEffect;

    private TriggeredByLayer m_oTriggeredByTramp;

    private void Awake()
    {
        m_oTriggeredByTramp = gameObject.GetComponent<TriggeredByLayer>();
    }

    private void OnEnable()
    {
        if (m_oTriggeredByTramp == null)
        {
            m_oTriggeredByTramp = gameObject.GetComponent<TriggeredByLayer>();
        }
        if (m_oTriggeredByTramp != null)
        {
            m_oTriggeredByTramp.OnTriggerLayerUpdate += TriggerTramp;
        }
    }

    private void OnDisable()
    {
        if (m_oTriggeredByTramp == null)
        {
            m_oTriggeredByTramp = gameObject.GetComponent<TriggeredByLayer>();
        }
        if (m_oTriggeredByTramp != null)
        {
            m_oTriggeredByTramp.OnTriggerLayerUpdate -= TriggerTramp;
        }
    }

    private void TriggerTramp(GameObject oTramp)
    {
        // Only the first trigger does anything; after that the saved flag stays 1.
        if (SaveLoad.GetInt(GUI_Map.MapUnlockedKey, 0) == 0)
        {
            SaveLoad.SetInt(GUI_Map.MapUnlockedKey, 1);

            // An inactive effect is not started here; its own OnEnable shows the pulse later,
            // because the map is now unlocked.
            if (m_scpMapGamePadTutorialEffect.gameObject.activeInHierarchy)
            {
                m_scpMapGamePadTutorialEffect.ActivateMapTutorial();
            }

            if (m_scpMapMouseAndKeyboardTutorialEffect.gameObject.activeInHierarchy)
            {
                m_scpMapMouseAndKeyboardTutorialEffect.ActivateMapTutorial();
            }
        }
    }
}
