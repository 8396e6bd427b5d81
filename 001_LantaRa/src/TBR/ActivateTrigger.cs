/*
 * Adds a layer-filtered trigger to its own object in Awake and, whenever an object on that layer
 * enters it, activates every linked game object. When reset is enabled, Awake also records each
 * linked object's starting position and rotation. On game restart or spawn-point restore, Reset
 * deactivates the objects and moves them back to that pose, unless the optional reference spawn
 * point has already fired. OnEnable subscribes to the trigger that Awake creates, so both depend
 * on Awake having run first.
 */
using UnityEngine;

namespace TBR
{
	public class ActivateTrigger : BaseComponent
	{

		// Mask
		[SerializeField] private LayerMask m_lmTrampLayer = new LayerMask();
		// Set of game objects to activate
		[SerializeField] private GameObject[] m_aoObjectsToActivate = null;
        [SerializeField] private BasedOnSpawnPoint m_oReferenceProgression = null;
        [SerializeField] private bool m_bReset = false;

        private TriggeredByLayerNoStay m_oTriggeredByTramp    = null;
        private Vector3[]              m_av3InitPos           = null;
        private Quaternion[]           m_aqInitRot            = null;

        protected override void Awake()
        {
            base.Awake();
			// Verify trampoline layer
			m_oTriggeredByTramp = gameObject.AddComponent<TriggeredByLayerNoStay>();
			// The trigger is created at runtime rather than linked in the inspector, so OnEnable
			// and OnDisable rely on this reference being set here.
			m_oTriggeredByTramp.SetLayer(m_lmTrampLayer);

            // Removes the Z component
            Vector3 v3Pos = transform.position;
            // Only z is forced to 0; x and y keep their scene values.
            v3Pos.z = 0f;
            transform.position = v3Pos;

            if (m_bReset)
            { 
                // These arrays are indexed in parallel with m_aoObjectsToActivate and exist only
                // when m_bReset is set; Reset checks the same flag before reading them.
                m_av3InitPos = new Vector3[m_aoObjectsToActivate.Length];
                m_aqInitRot = new Quaternion[m_aoObjectsToActivate.Length];

                // Store initial position and rotation
                for (int i = 0; i < m_aoObjectsToActivate.Length; i++)
                {
                    if (m_aoObjectsToActivate[i] != null)
                    {
                        m_av3InitPos[i] = m_aoObjectsToActivate[i].transform.position;
                        m_aqInitRot[i] = m_aoObjectsToActivate[i].transform.rotation;
                    }
                    else
                    {
                        // A null slot leaves default values at that index, but Reset skips null
                        // slots, so those values are never applied.
                        Debug.LogError(gameObject.name + " have an ObjectsToDeactivate not linked!");
                    }
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_oTriggeredByTramp.OnTriggerLayerEnter += TriggerTrampEnter;
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            m_oTriggeredByTramp.OnTriggerLayerEnter -= TriggerTrampEnter;
        }

		/// <summary>
		/// The entering object is not used, and every entry sets all linked objects active again,
		/// so repeated entries are harmless.
		/// </summary>
		private void TriggerTrampEnter(GameObject oTramp)
		{
			// Activate linked objects
            for (int i = 0; i < m_aoObjectsToActivate.Length; i++)
			{
                if (m_aoObjectsToActivate[i] != null)
                {
                    m_aoObjectsToActivate[i].SetActive(true);
                }
                else
                {
                    Debug.LogError(gameObject.name + " have an ObjectsToDeactivate not linked!");
                }
			}
		}

        protected override void RestoreLastSpawnPointState()
        {
            base.RestoreLastSpawnPointState();
            Reset();
        }

        protected override void GameRestarted()
        {
            base.GameRestarted();
            Reset();
        }

        private void Reset()
        { 
            if (m_bReset)
            {
                // A null reference means the reset always happens; once the referenced spawn point
                // has fired, the objects keep their current active state and pose.
                if (m_oReferenceProgression == null || !m_oReferenceProgression.IsSpawnPointFired)
                {
                    for (int i = 0; i < m_aoObjectsToActivate.Length; i++)
                    {
                        if (m_aoObjectsToActivate[i] != null)
                        {
                            // Deactivate the object
                            m_aoObjectsToActivate[i].SetActive(false);

                            // Restore initial position
                            m_aoObjectsToActivate[i].transform.position = m_av3InitPos[i];

                            // Restore initial rotation
                            m_aoObjectsToActivate[i].transform.rotation = m_aqInitRot[i];
                        }
                        else
                        {
                            Debug.LogError(gameObject.name + " have an ObjectsToDeactivate not linked!");
                        }
                    }
                }
            }
        }
	}
}
