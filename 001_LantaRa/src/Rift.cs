/*
 * Lets the player drag a rift in X and Y within limits set around its start position. Drag
 * supports optional free axes, a per-second speed cap, push-out from other rifts in a RiftGroup,
 * and a sound that plays while the rift moves. SelectRift sets the selected flag, and Update then
 * calls ComputeDrag each frame. ComputeDrag projects pointer 0 onto a plane through the rift,
 * moves and clamps the transform, raises OnRiftMoved with how far the rift has travelled against
 * its offset, and updates the audio. Collision callbacks narrow the limits and SetLimits restores
 * them. Respawn, restart, the sun, the earth-rotate power and god mode all end a selection.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Rift : GameComponent 
{
    #region Delegates

    /// <summary>
    /// Listeners receive the distance from the original position divided by the offset on the
    /// larger axis, as computed in ComputeDrag.
    /// </summary>
    public delegate void RiftEvent(float fRatio);

    #endregion

    #region Constants and statics

    /// <summary>
    /// Used both as the delay before a held press counts as a drag and as how long the rift must
    /// stay still before its sound fades out.
    /// </summary>
    private const float mk_fTimeBeforeStopSound				= 0.2f;
	/// <summary>
	/// Extra gap in world units added when pushing this rift out of another rift's bounds.
	/// </summary>
	private const float mk_fCompenetrationAdditiveOffset	= 0.03f;
	private const string mk_sRestartAnimation				= "Restart";
	/// <summary>
	/// Fraction of the gap between the rift and the pointer that the rift covers each frame when
	/// the cursor is hidden.
	/// </summary>
	private const float mk_fMoveSensibility					= 0.33f;

	#endregion
	
	#region Properties

	#region Public
	
	#endregion

	#region Serialized

	[Header("General settings")]
    [SerializeField]
	private Vector2 m_fPositionOffset		= Vector2.zero;

	[SerializeField]
	private float	m_fMaxSpeed				= 0.0f;

	[SerializeField]
	private bool	m_bFreenOnX				= false;

	[SerializeField]
	private bool	m_bFreenOnY				= false;
    
    [SerializeField]
    private bool    m_bRestoreOnPlayerRespawn = false;
    
    [Header("Rift effect glow")]
    [SerializeField]
    private Animator m_oAnimator             = null;
	
	[SerializeField]
	private Animator m_oRiftGlow             = null;
	
	[Header("Avoid moving other rifts together")]
    [SerializeField]
	private Rift[]	m_aoOtherRift			= null;
	
	[Header("Set new limits depending con collision")]
    [SerializeField]
    private CollidedWithColliders m_oCollidedWithColliders = null;
	
	[SerializeField]
	private bool 	m_bStopAtCollisionWithMax	= false;
	
	[SerializeField]
	private bool 	m_bStopAtCollisionWithMin	= false;
    
    [Header("Ignore restore based on spawn point")]
    [SerializeField]
    private BasedOnSpawnPoint m_oBasedOnSpawnPoint = null;
    
    [Header("Rigidbody to wake up")]
    [SerializeField]
    private Rigidbody[] m_aoRigidbodyToWakeUp = null;
    
    [Header("Sun interaction")]
    [SerializeField]
    private Sun m_oSun = null;

    [Header("Debug")]
    [SerializeField]
    private bool m_bDebug = false;

    #endregion

    #region Public

    /// <summary>
    /// Raised by ComputeDrag with the movement ratio, and with 0 when a respawn restores the rift.
    /// </summary>
    public event RiftEvent OnRiftMoved = null;

    #endregion

    #region Serialized

    [SerializeField]
    private bool m_bCheckRiftSpeed = true;


    [Header("Sound")]
    [SerializeField]
    private string m_sPowers_earthquake_rift = "sfx_powers_earthquake_rift_small";
    
    #endregion

    #region Debug

    #endregion

    #region Private

    private Vector3                 m_vOriginalPosition		= Vector3.zero;
    private Vector3                 m_vLastPosition			= Vector3.zero;
	/// <summary>
	/// Vector3.zero here and in m_vLastPointerPosition means the value is not yet seeded.
	/// SelectRift zeroes both so the first drag frame starts from the current pointer.
	/// </summary>
	private Vector3 				m_vLastDragPosition		= Vector3.zero;
    private Vector3                 m_vPointerSpeed         = Vector3.zero;
	private bool					m_bSelected				= false;
	private Vector2					m_vMinPos				= Vector2.zero;
	private Vector2					m_vMaxPos				= Vector2.zero;
	private Plane					m_oTapInputPlane;
	private RiftGroup				m_oRiftGroup			= null;
	private Collider				m_oCollider				= null;
    /// <summary>
    /// Width and height of the camera view on the z = 0 input plane, computed once in Start.
    /// </summary>
    private Vector2					m_v2MaxMoveOnInputPlane	= Vector2.zero;
    private AudioFade				m_oAudioFade			= null;
	private float 					m_fTimeForStopSound		= 0.0f;
	private Vector3					m_vLastPointerPosition	= Vector3.zero;
    
    [SerializeField]
    private IGOSelectable           m_oSelectable           = null;

    /// <summary>
    /// Set only after the selectable has been held for mk_fTimeBeforeStopSound; it lets a drag go
    /// ahead while the cursor is hidden.
    /// </summary>
    private bool                    m_bSelectablePressed    = false;

    private Timer                   m_oSelectionTimer       = null;

    #endregion

    #endregion

    #region Unity methods

    protected override void Awake()
    {
        base.Awake();

        //Register selectable events
        if(m_oSelectable == null)
            m_oSelectable = gameObject.GetComponent<IGOSelectable>();
        
        // Falls back to a selectable on the same object. The selection timer exists only when a
        // selectable does, and the selectable is the only source of the press and release
        // callbacks that use the timer.
        if(m_oSelectable != null)
        {
            m_oSelectable.OnSelectedAndPressed += SelectablePressed;
            m_oSelectable.OnSelectedAndReleased += SelectableReleased;
            m_oSelectionTimer = gameObject.AddComponent<Timer>();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        
        if(m_bStopAtCollisionWithMax || m_bStopAtCollisionWithMin)
        {
            m_oCollidedWithColliders.OnCollidedWithCollidersEnter   += CollidedWithCollidersEnter;
            m_oCollidedWithColliders.OnCollidedWithCollidersExit    += CollidedWithCollidersExit;
        }
        
        //Register sun events
        if(m_oSun != null)
        {
            m_oSun.OnSunCanRotate += SunCanRotate;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        
        if(m_bStopAtCollisionWithMax || m_bStopAtCollisionWithMin)
        {
            m_oCollidedWithColliders.OnCollidedWithCollidersEnter   -= CollidedWithCollidersEnter;
            m_oCollidedWithColliders.OnCollidedWithCollidersExit    -= CollidedWithCollidersExit;
        }
        
        //Unregister sun events
        if(m_oSun != null)
        {
            m_oSun.OnSunCanRotate -= SunCanRotate;
        }
    }

    protected override void Start()
    {
        // The original position is the transform position when Start runs, and every limit and
        // restore is based on it.
        m_vOriginalPosition = transform.position;

        //Create plane for drag
        m_oTapInputPlane = new Plane(Vector3.back, Vector3.zero);

        // SetLimits reads m_vOriginalPosition, so it must run after that field is set.
        SetLimits();

        //Set max pos to move
        Misc.RayAndDistance result;
        Vector3 v3PointZero;
        Vector3 v3PointOne;

        // Viewport corners (0,0) and (1,1) are turned into screen points and projected onto the
        // input plane; the difference between the two hits gives the view's width and height on
        // that plane.
        result = Misc.GetRayToPlane(m_oTapInputPlane, Camera.main.ViewportToScreenPoint(Vector3.zero));
        v3PointZero = result.m_oRay.GetPoint(result.m_fRayDistance);

        result = Misc.GetRayToPlane(m_oTapInputPlane, Camera.main.ViewportToScreenPoint(new Vector3(1.0f, 1.0f, 0.0f)));
        v3PointOne = result.m_oRay.GetPoint(result.m_fRayDistance);

        m_v2MaxMoveOnInputPlane.x = v3PointOne.x - v3PointZero.x;
        m_v2MaxMoveOnInputPlane.y = v3PointOne.y - v3PointZero.y;

        m_oCollider = GetComponent<Collider>();

        // The audio fader is created here, so restart, respawn and Reset all depend on Start
        // having run.
        m_oAudioFade = gameObject.AddComponent<AudioFade>();

        //Disable glow
        if(m_oRiftGlow != null)
            m_oRiftGlow.gameObject.SetActive(false);
    }

    protected override void Update()
    {
        if(m_bSelected)
        {
            // While the earth-rotate power is active, a selected rift is released instead of
            // dragged.
            if(GPManager.EarthRotatePower.IsEarthRotatePowerWorking())
            {
                DeselectRift(Vector3.zero, 0);
            }
            else
            {
                ComputeDrag();
            }
        }
    }

    #endregion

    #region Inherited methods

    /// <summary>
    /// On contact with the watched colliders, each enabled side of the limits is pinned at the
    /// current position; for example, min X becomes the current x, so the rift cannot go lower.
    /// Exit restores the configured limits.
    /// </summary>
    void CollidedWithCollidersEnter()
	{
		if(m_bStopAtCollisionWithMin)
		{
			m_vMinPos.x = transform.position.x;
			m_vMinPos.y = transform.position.y;
		}
		
		if(m_bStopAtCollisionWithMax)
		{
			m_vMaxPos.x = transform.position.x;
			m_vMaxPos.y = transform.position.y;
		}
	}

	void CollidedWithCollidersExit()
	{
		SetLimits();
	}

	protected override void GameRestarted()
	{
		base.GameRestarted();
		
		//Reset rift
		transform.position = m_vOriginalPosition;
		// Setting m_vLastPosition to the new position keeps ComputeAudio from treating the jump as
		// movement.
		m_vLastPosition = transform.position;

		//Deselect rift
		DeselectRift(Vector3.zero, 0);
		
		//Set rift state
		m_bSelected = false;
		
		//Set limits
		SetLimits();
		
		//Audio
		if(m_oAudioFade.IsPlaying())
			m_oAudioFade.FadeOutAndStop();
	}

	protected override void RestoreLastSpawnPointState()
	{
        // This is checked before the base call and before the restore flag is read, so the first
        // respawn after the point fires already leaves the rift in place.
        if(m_oBasedOnSpawnPoint != null && 
            m_oBasedOnSpawnPoint.IsSpawnPointFired)
        {
            DisableRestoreOnRespawn();
        }

		base.RestoreLastSpawnPointState();
        
        // Restoring also notifies listeners with a ratio of 0, matching the rift being back at its
        // start.
        if(m_bRestoreOnPlayerRespawn)
        {
            //Reset rift
            transform.position = m_vOriginalPosition;
            m_vLastPosition = transform.position;

            //Deselect rift
            DeselectRift(Vector3.zero, 0);
            
            //Notify rift group
            if(OnRiftMoved != null)
                OnRiftMoved(0);
        }

		//Set limits
		SetLimits();
		
		//Set rift state
		m_bSelected = false;
		
		//Audio
		if(m_oAudioFade.IsPlaying())
			m_oAudioFade.FadeOutAndStop();
	}

	/// <summary>
	/// Each axis spans from original + min(offset, 0) to original + max(offset, 0). Example:
	/// original (3,1) and offset (-2,1) give min (1,1) and max (3,2). A zero offset makes min equal
	/// max, which locks that axis unless it is free.
	/// </summary>
	private void SetLimits()
	{
		m_vMinPos.x = m_vOriginalPosition.x + Mathf.Min(m_fPositionOffset.x, 0.0f);
		m_vMinPos.y = m_vOriginalPosition.y + Mathf.Min(m_fPositionOffset.y, 0.0f);
		
		m_vMaxPos.x = m_vOriginalPosition.x + Mathf.Max(m_fPositionOffset.x, 0.0f);
		m_vMaxPos.y = m_vOriginalPosition.y + Mathf.Max(m_fPositionOffset.y, 0.0f);
	}

	void SelectablePressed()
	{
		// A press starts the timer, and only if it completes does StartSelection set the pressed
		// flag; a release discards the timer and clears the flag.
		m_oSelectionTimer.Start(mk_fTimeBeforeStopSound,
			StartSelection,
			true);
	}
	
	void SelectableReleased()
	{
		m_oSelectionTimer.Discard();
		m_bSelectablePressed = false;
	}
	
	void StartSelection()
	{
		m_bSelectablePressed = true;
	}

	void ComputeDrag()
	{
        PointerEventData tp;
		// Without pointer 0 data the rift does not move, but the audio and m_vLastPosition are
		// still updated below.
		if(InputSystem.GetPointerEventData(0, out tp))
		{
            // A visible cursor drags at once; otherwise the selectable must have been held past
            // the timer.
            if(Cursor.visible || m_bSelectablePressed)
            {
                if(!Cursor.visible)
				{
					// The first frame with a hidden cursor seeds the previous pointer position
					// from the current one; the pointer is then passed through SmoothDamp starting
					// from that previous value.
					if(m_vLastPointerPosition == Vector3.zero)
						m_vLastPointerPosition = tp.position;
					
					tp.position = Vector3.SmoothDamp(m_vLastPointerPosition, tp.position, ref m_vPointerSpeed, 0.0f);
					
					m_vLastPointerPosition = tp.position;
				}

                //Create plane for rift
			    Plane oPlane = new Plane(Vector3.back, transform.position);

                // The plane faces along Z and passes through the rift, so the hit point has the
                // rift's depth and movement stays in X and Y.
                Misc.RayAndDistance result = Misc.GetRayToPlane(oPlane, tp.position);

                if(result != null)
                {
                    Vector3 v3Point = result.m_oRay.GetPoint(result.m_fRayDistance);

                    if(m_vLastDragPosition == Vector3.zero)
                        m_vLastDragPosition = v3Point;
                    
                    Vector3 v3Movement;
                    // With a hidden cursor, the rift moves a third of the way toward the pointer
                    // each frame; for example, a gap of 3 on X gives a step of 0.99. With a
                    // visible cursor, it moves by how far the pointer's point moved since the last
                    // frame.
                    if(!Cursor.visible)
                    {
                        v3Movement = v3Point - transform.position;
                        v3Movement *= mk_fMoveSensibility;
                    }
                    else
                    {
                        v3Movement = v3Point - m_vLastDragPosition;
                    }

                    if(m_bCheckRiftSpeed)
                    {
                        // Each axis is limited to m_fMaxSpeed times the frame time; for example, 5
                        // units per second at 0.02 s allows ±0.1 per frame.
                        v3Movement.x = Mathf.Clamp(v3Movement.x, -m_fMaxSpeed * Time.deltaTime, m_fMaxSpeed * Time.deltaTime);
                        v3Movement.y = Mathf.Clamp(v3Movement.y, -m_fMaxSpeed * Time.deltaTime, m_fMaxSpeed * Time.deltaTime);
                    }

                    // The raw pointer point is stored rather than the clamped rift position, so
                    // the next visible-cursor step follows the pointer itself.
                    m_vLastDragPosition = v3Point;

                    // The limits apply to the resulting position, not to the step, and free axes
                    // skip the clamp.
                    v3Point = transform.position + v3Movement;

				    //Clamp postion
				    if(!m_bFreenOnX)
					    v3Point.x = Mathf.Clamp(v3Point.x, m_vMinPos.x, m_vMaxPos.x);

				    if(!m_bFreenOnY)
					    v3Point.y = Mathf.Clamp(v3Point.y, m_vMinPos.y, m_vMaxPos.y);

                    //Some rigidbodies slepts, active them
                    if(transform.position != v3Point)
                    {
                        // Sleeping bodies are woken only when this step actually changes the
                        // position.
                        for(int i = 0; i < m_aoRigidbodyToWakeUp.Length; i++)
                        {
                            if(m_aoRigidbodyToWakeUp[i].IsSleeping())
                            {
                                m_aoRigidbodyToWakeUp[i].WakeUp();
                            }
                        }
                    }

                    transform.position = v3Point;

				    // In a group, the clamped position is then pushed out of overlapping rifts and
				    // is not clamped again afterwards.
				    if(m_oRiftGroup != null)
					    transform.position = CheckCompenetration(v3Point);

                    // The ratio is raised only when both axes are clamped.
                    if(OnRiftMoved != null && !m_bFreenOnX && !m_bFreenOnY)
                    {
                        //Calculate ratio and include on event notify
                        float fRatioX = Mathf.Abs((m_vOriginalPosition.x - transform.position.x) / m_fPositionOffset.x);
                        float fRatioY = Mathf.Abs((m_vOriginalPosition.y - transform.position.y) / m_fPositionOffset.y);

                        // An axis with zero offset never moves, so its ratio is 0/0, which gives
                        // NaN and is counted as 0. Example: offset (2,0), original x 5 and current
                        // x 6 give |(5-6)/2| = 0.5 on X and 0 on Y, so 0.5 is sent.
                        fRatioX = float.IsNaN(fRatioX) ? 0.0f : fRatioX;
                        fRatioY = float.IsNaN(fRatioY) ? 0.0f : fRatioY;

                        float fRatio = Mathf.Max(fRatioX, fRatioY);

                        OnRiftMoved(fRatio);
                    }
                }
            }
		}
		
		ComputeAudio();
		
        m_vLastPosition = transform.position;
	}

	/// <summary>
	/// Movement larger than float.Epsilon in squared distance starts the sound, or restarts it if
	/// it was fading out, and refills the stop countdown to 0.2 s. Once the rift is still, the
	/// countdown drops by the frame time and the sound fades out at zero, about 12 frames at 60
	/// fps.
	/// </summary>
	void ComputeAudio()
	{
		if(Vector3.SqrMagnitude(m_vLastPosition - transform.position) > float.Epsilon)
		{
			if(!m_oAudioFade.IsPlaying() || m_oAudioFade.FadingOut)
				m_oAudioFade.PlayAndFadeIn(m_sPowers_earthquake_rift, transform.position, false);
			
			m_fTimeForStopSound = mk_fTimeBeforeStopSound;
		}
		else
		{
			if(m_oAudioFade.IsPlaying() && !m_oAudioFade.FadingOut)
			{
				m_fTimeForStopSound -= Time.deltaTime;
				
				if(m_fTimeForStopSound <= 0.0f)
					m_oAudioFade.FadeOutAndStop();
			}
		}
	}

	Vector3 CheckCompenetration(Vector3 v3Pos)
	{
		// Gets the colliders of other group rifts whose bounds overlap this one, and resolves each
		// on one axis only: X when this rift can move on X, otherwise Y.
		Collider[] aoIntersectRift = m_oRiftGroup.GetCompenetration(this);
            
        if(aoIntersectRift != null)
        {
            // Every overlap is measured against the same current collider bounds, and the
            // corrections from all overlaps add up.
            for(int j = 0; j < aoIntersectRift.Length; j++)
            {
                if(m_fPositionOffset.x != 0 || m_bFreenOnX)
                {
                    // The rift is pushed away from the other collider by the overlap plus the gap.
                    // Example: this collider's max X at 1 and the other's min X at 0.5 give an
                    // overlap of 0.5, so x drops by 0.53.
                    if(m_oCollider.bounds.center.x < aoIntersectRift[j].bounds.center.x)
                    {
                        float fMyMaxColliderX = m_oCollider.bounds.center.x + m_oCollider.bounds.extents.x;
                        float fOtherMinColliderX = aoIntersectRift[j].bounds.center.x - aoIntersectRift[j].bounds.extents.x;

                        float fDistance = fMyMaxColliderX - fOtherMinColliderX;

                        v3Pos.x -= fDistance + mk_fCompenetrationAdditiveOffset;
                    }
                    else
                    {
                        float fMyMinColliderX = m_oCollider.bounds.center.x - m_oCollider.bounds.extents.x;
                        float fOtherMaxColliderX = aoIntersectRift[j].bounds.center.x + aoIntersectRift[j].bounds.extents.x;

                        float fDistance = fOtherMaxColliderX - fMyMinColliderX;

                        v3Pos.x += fDistance + mk_fCompenetrationAdditiveOffset;
                    }
                }
                else if(m_fPositionOffset.y != 0 || m_bFreenOnY)
                {
                    // The same push-out on Y, used only when X cannot move.
                    if(m_oCollider.bounds.center.y < aoIntersectRift[j].bounds.center.y)
                    {
                        float fMyMaxColliderY = m_oCollider.bounds.center.y + m_oCollider.bounds.extents.y;
                        float fOtherMinColliderY = aoIntersectRift[j].bounds.center.y - aoIntersectRift[j].bounds.extents.y;

                        float fDistance = fMyMaxColliderY - fOtherMinColliderY ;

                        v3Pos.y -= fDistance + mk_fCompenetrationAdditiveOffset;
                    }
                    else
                    {
                        float fMyMinColliderY = m_oCollider.bounds.center.y - m_oCollider.bounds.extents.y;
                        float fOtherMaxColliderY = aoIntersectRift[j].bounds.center.y + aoIntersectRift[j].bounds.extents.y;

                        float fDistance = fOtherMaxColliderY - fMyMinColliderY;

                        v3Pos.y += fDistance + mk_fCompenetrationAdditiveOffset;
                    }
                }
            }
        }
		
		return v3Pos;
	}
    
    /// <summary>
    /// A sun that becomes able to rotate ends any drag, just as SelectRift refuses to start one in
    /// that state.
    /// </summary>
    private void SunCanRotate()
    {
        if(IsSelected)
            DeselectRift(Vector3.zero, 0);
    }

	#endregion

	#region Public methods

	/// <summary>
	/// Refused when the rift power is not owned or a linked sun can rotate.
	/// </summary>
	public void SelectRift(Vector3 v3Point, int iID)
    {
        //Check if power is owned and accesible
        if(!GPManager.IsPowerOwned(EPower.RIFT) || 
            (m_oSun != null && m_oSun.SunCanRotate))
            return;

        m_bSelected = true;
		m_vLastPointerPosition = Vector3.zero;
        m_vLastDragPosition = Vector3.zero;
	}

	public void DeselectRift(Vector3 v3Point, int iID)
	{
		// Only a selected rift is reset here, whereas a direct call to Reset clears the selection
		// in every case.
		if(m_bSelected)
        {
            Reset();
        }
	}

	public void Reset()
	{
		m_bSelected = false;
		
		if(m_oAudioFade.IsPlaying())
            m_oAudioFade.FadeOutAndStop();
	}

    protected override void GodModeFinished()
	{
        DeselectRift(Vector3.zero, 0);

        if(m_oAnimator != null)
            m_oAnimator.enabled = false;
		
		//Disable glow
        if(m_oRiftGlow != null)
            m_oRiftGlow.gameObject.SetActive(false);
	}

	/// <summary>
	/// The animator and glow are turned on and their Restart trigger is fired; GodModeFinished
	/// turns off the animator and hides the glow again.
	/// </summary>
	protected override void GodModeStarted()
	{
        if(m_oAnimator != null)
        {
            m_oAnimator.enabled = true;
            m_oAnimator.SetTrigger(mk_sRestartAnimation);
        }

		//Enable
		if(m_oRiftGlow != null)
		{
			m_oRiftGlow.gameObject.SetActive(true);
			m_oRiftGlow.SetTrigger(mk_sRestartAnimation);
		}
	}

	/// <summary>
	/// Called from RiftGroup.Start; until then, CheckCompenetration is skipped.
	/// </summary>
	public void RegisterRiftGroup(RiftGroup oRiftGroup)
	{
		m_oRiftGroup = oRiftGroup;
	}

	#endregion

	#region Properties

	#region Public

	public bool IsSelected
	{
		get {return m_bSelected;}
	}
    
    public void DisableRestoreOnRespawn()
    {
        m_bRestoreOnPlayerRespawn = false;
    }

	#endregion

	#region Serialized

	#endregion

	#region Debug

	#endregion

	#region Private

    #endregion
	
	#endregion
}
