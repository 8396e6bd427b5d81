/*
 * Base class for scene behaviours that react to game, pause, god-mode and respawn events. It gets
 * all its managers through one Keeper reference, which falls back to a scene search in Awake when
 * unassigned. It subscribes overridable handlers in OnEnable and removes the same set in
 * OnDisable. Unity runs Awake before OnEnable on an object, so the fallback Keeper exists by the
 * time the subscriptions read managers from it. Subclasses override the empty hooks and read the
 * Keeper-backed properties.
 */
using UnityEngine;
using LantaRa.InputSystem;
using TBR;

public class BaseComponent : MonoBehaviour
{
    /// <summary>
    /// Serialized so it can be wired in the inspector; when left empty, Awake fills it with the
    /// first Keeper found in the scene.
    /// </summary>
    [SerializeField]
    protected Keeper m_oKeeper;

    /// <summary>
    /// Set by Pause and cleared by UnPause; exposed to subclasses only through the Paused property.
    /// </summary>
    bool m_bPaused;

    #region Monobehaviour events
    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    protected virtual void Awake()
    {
        // Subclasses that override Awake must call base.Awake before using any manager property,
        // or m_oKeeper may still be null.
        if (m_oKeeper == null)
        {
            Debug.LogWarning("GameObject: " + this.gameObject.name + " has no Keeper");
            m_oKeeper = FindObjectOfType<Keeper>();
        }
    }

    /// <summary>
    /// Start is called on the first frame 
    /// </summary>
    protected virtual void Start()
    {

    }

    /// <summary>
    /// OnEnable is called when the object becomes enabled and active.
    /// </summary>
	protected virtual void OnEnable()
    {
        //GameManager events
        MaskManager.OnGodModeStarted += GodModeStarted;
        // Every handler added here has a matching removal in OnDisable; overrides must call base
        // in both methods to keep the pair balanced. The Keeper and each manager it returns must
        // be present when the object is enabled, because each subscription reads a manager through
        // it.
        MaskManager.OnGodModeFinished += GodModeFinished;
        GameManager.OnGameStarted += GameStarted;
        GameManager.OnGameFinished += GameFinished;
        GameManager.OnGameStopped += GameStopped;
        GameManager.OnGameRestarted += GameRestarted;
        GameManager.OnPause += Pause;
        GameManager.OnUnPause += UnPause;
        RespawnManager.OnRespawn += RestoreLastSpawnPointState;
        RespawnManager.OnSpawnPointFired += SpawnPointFired;
    }

    /// <summary>
    /// OnDisable is called when the behaviour becomes disabled or inactive.
    /// </summary>
    protected virtual void OnDisable()
    {
        //GameManager events
        MaskManager.OnGodModeStarted -= GodModeStarted;
        // Removes exactly the handlers OnEnable added, so a disabled component stops receiving
        // manager events.
        MaskManager.OnGodModeFinished -= GodModeFinished;
        GameManager.OnGameStarted -= GameStarted;
        GameManager.OnGameFinished -= GameFinished;
        GameManager.OnGameStopped -= GameStopped;
        GameManager.OnGameRestarted -= GameRestarted;
        GameManager.OnPause -= Pause;
        GameManager.OnUnPause -= UnPause;
        RespawnManager.OnRespawn -= RestoreLastSpawnPointState;
        RespawnManager.OnSpawnPointFired -= SpawnPointFired;
    }
    #endregion

    #region Delegate Functions
    /// <summary>
    /// Event hooks that do nothing by default; subclasses override only the ones they need.
    /// </summary>
    protected virtual void GameStarted()
    {

    }

    protected virtual void GameFinished()
    {

    }

    protected virtual void GameStopped()
    {

    }

    protected virtual void GameRestarted()
    {

    }

    protected virtual void Pause()
    {
        // Overrides of Pause or UnPause should call base to keep the Paused property accurate.
        m_bPaused = true;
    }

    protected virtual void UnPause()
    {
        m_bPaused = false;
    }

    protected virtual void GodModeStarted()
    {

    }

    protected virtual void GodModeFinished()
    {

    }

    protected virtual void SpawnPointFired()
    {

    }

    protected virtual void RestoreLastSpawnPointState()
    {

    }
    #endregion

    /// <summary>
    /// Reset the component in its initial state
    /// </summary>
    public virtual void ResetComponent()
    {

    }

    #region Properties
    /// <summary>
    /// Each property reads through m_oKeeper at call time without caching, so it reflects any
    /// reassignment on the Keeper but throws if m_oKeeper is null.
    /// </summary>
    protected RespawnManager RespawnManager { get { return m_oKeeper.RespawnManager; } }
    protected GameManager GameManager { get { return m_oKeeper.GameManager; } }
    protected MaskManager MaskManager { get { return m_oKeeper.MaskManager; } }
    protected GPowerManager GPManager { get { return m_oKeeper.GPManager; } }
    protected SFXManager SFXManager { get { return m_oKeeper.SFXManager; } }
    public FSMTrampController TrampController { get { return m_oKeeper.TrampController; } }
    public Transform TrampTransform { get { return m_oKeeper.TrampTransform; } }
    public LantaRa.InputSystem.InputManager InputSystem { get { return m_oKeeper.InputSystem; } }
    /// <summary>
    /// Goes through the Keeper's lazy scene lookup, so this can return a found instance even if
    /// none was assigned.
    /// </summary>
    public JoystickNavigation JoystickNavigation { get { return m_oKeeper.JoystickNavigation; } }
    protected bool Paused { get { return m_bPaused; } }
    #endregion
}
