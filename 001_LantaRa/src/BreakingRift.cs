/*
 * Drops a held rock when an object on a chosen layer enters a trigger, then shows a set of grab
 * objects and plays a break sound. Awake adds the layer trigger and caches the rock's parent and
 * local position, which Reset later uses to put everything back. A spawn-point component decides
 * two things: whether Start places the rock straight at its solved position, and whether respawns
 * and game restarts undo the drop. ResetComponent undoes it whatever that component says.
 */
using UnityEngine;

public class BreakingRift : BaseComponent
{
	private	 const	 string	 mk_sBreakRiftSound	 =	"sfx_ambience_rockShatter";
	#region Properties

	#region Public

	#endregion

	#region Serialized

	[SerializeField]
	private Rigidbody m_oElementToDrop = null;
	[SerializeField]
	private LayerMask m_lmRockLayer = 0;
	[SerializeField]
	private Collider m_oTriggerCollider = null;
	[SerializeField]
	private BasedOnSpawnPoint m_oBasedOnSpawnPoint = null;
	[SerializeField]
	private Vector3 m_v3PosPuzzleDone = Vector3.zero;
	[SerializeField]
	private GameObject[]	m_aoGrabToActive = null;

	#endregion

	#region Debug

	#endregion

	#region Private

	private bool m_bActivated = false;

	private TriggeredByLayerNoStay m_oTriggeredByRock = null;

	private Vector3 m_vElementToDropInitialLocalPosition = Vector3.zero;

	private Transform m_trElementToDropParent = null;

	#endregion

	#endregion

	#region Unity events

	protected override void Awake()
	{
		base.Awake();

		//Get trigger and register layer
		m_oTriggeredByRock = m_oTriggerCollider.gameObject.AddComponent<TriggeredByLayerNoStay>();
		m_oTriggeredByRock.SetLayer(m_lmRockLayer);

		// The parent and local position are cached before any reparenting, so Reset can restore
		// the rock relative to its original parent.
		m_trElementToDropParent = m_oElementToDrop.transform.parent;
		m_vElementToDropInitialLocalPosition = m_oElementToDrop.transform.localPosition;

		//Disable grabs
		for(int i = 0; i < m_aoGrabToActive.Length; i++)
		{
			m_aoGrabToActive[i].SetActive(false);
		}
	}

	protected override void Start()
	{
		base.Start();

		// When the spawn point has already fired, the solved state is rebuilt directly: the rock
		// goes to the fixed world position m_v3PosPuzzleDone and the grabs are shown, with no
		// sound.
		if(m_oBasedOnSpawnPoint != null && m_oBasedOnSpawnPoint.IsSpawnPointFired)
		{
			//Drop rock
			m_oElementToDrop.isKinematic = true;

			// The rock is moved under this object's parent only when it is a separate object from
			// this one.
			if(m_oElementToDrop.gameObject != gameObject)
				m_oElementToDrop.transform.parent = transform.parent;

			m_oElementToDrop.position = m_v3PosPuzzleDone;
			m_oElementToDrop.isKinematic = false;

			//Set grabs active
			for(int i = 0; i < m_aoGrabToActive.Length; i++)
			{
				m_aoGrabToActive[i].SetActive(true);
			}
		}
	}

	protected override void OnEnable()
	{
		RespawnManager.OnRespawn += RestoreLastSpawnPointState;
		RespawnManager.OnSpawnPointFired += SpawnPointFired;
		GameManager.OnGameRestarted += GameRestarted;
		m_oTriggeredByRock.OnTriggerLayerEnter += TriggerRockEnter;
	}

	protected override void OnDisable()
	{
		RespawnManager.OnRespawn -= RestoreLastSpawnPointState;
		RespawnManager.OnSpawnPointFired -= SpawnPointFired;
		GameManager.OnGameRestarted -= GameRestarted;
		m_oTriggeredByRock.OnTriggerLayerEnter -= TriggerRockEnter;
	}

	#endregion

	#region Inherited methods

	protected override void RestoreLastSpawnPointState()
	{
		base.RestoreLastSpawnPointState();

		//When player dies, reset all, but if spawnpoint has not been fired
		if(m_oBasedOnSpawnPoint != null && 
			!m_oBasedOnSpawnPoint.IsSpawnPointFired && 
			m_bActivated)
		{
			// Reached only with a spawn-point component whose point has not fired and a drop that
			// has happened; without that component a respawn never undoes the drop.
			Reset();
		}
	}

	protected override void GameRestarted()
	{
		base.GameRestarted();

		//When game backs to restart, reset all, but if spawnpoint has not been fired
		if(m_oBasedOnSpawnPoint != null &&
			!m_oBasedOnSpawnPoint.IsSpawnPointFired &&
			m_bActivated)
		{
			// Same condition as on respawn, so a restart after the spawn point fired keeps the
			// rock dropped.
			Reset();
		}
	}

	public override void ResetComponent()
	{
		base.ResetComponent();

		// Unlike the respawn and restart paths, this resets whatever the spawn-point state is.
		Reset();
	}

	#endregion

	#region Private methods

	/// <summary>
	/// Puts the rock back kinematic at its cached local position under its original parent,
	/// re-arms the trigger and hides the holds again.
	/// </summary>
	private void Reset()
	{
		// Clearing the flag lets TriggerRockEnter drop the rock again.
		m_bActivated = false;

		//Replace and kinematic rock
		m_oElementToDrop.isKinematic = true;

		// The rock is made kinematic before it is moved so physics does not move it. It is
		// reparented before its local position is restored because that position is relative to
		// the original parent.
		if(m_oElementToDrop.gameObject != gameObject)
			m_oElementToDrop.transform.parent = m_trElementToDropParent;

		m_oElementToDrop.transform.localPosition = m_vElementToDropInitialLocalPosition;

		//Reactivate collider
		m_oTriggerCollider.enabled = true;

		//Disable grabs
		for(int i = 0; i < m_aoGrabToActive.Length; i++)
		{
			m_aoGrabToActive[i].SetActive(false);
		}
	}

	#endregion

	#region Callbacks

	void TriggerRockEnter(GameObject oRock)
	{
		// Only the first entry after a reset acts; both the flag and the disabled trigger collider
		// keep later entries from dropping the rock again.
		if(!m_bActivated)
		{
			//Drop rock
			m_oElementToDrop.isKinematic = false;

			if(m_oElementToDrop.gameObject != gameObject)
				m_oElementToDrop.transform.parent = transform.parent;

			//Disable collider
			m_oTriggerCollider.enabled = false;

			//Set grabs active
			for(int i = 0; i < m_aoGrabToActive.Length; i++)
			{
				m_aoGrabToActive[i].SetActive(true);
			}

			m_bActivated = true;

			// The break sound plays at this component's position, not at the rock's.
			AudioManager.Play3DSoundAtPosition(mk_sBreakRiftSound,transform.position);
		}
	}

	#endregion
}
