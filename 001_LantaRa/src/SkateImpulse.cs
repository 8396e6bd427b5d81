/*
 * Launches a rigidbody the first time the trigger added in Awake reports a tramp entering. Fog
 * start and end are pushed out to 4000 units; then, after an optional delay, the body becomes
 * non-kinematic, takes its drag and gets one push along its local axes. The moved flag blocks
 * repeat launches until a respawn clears it.
 */
using UnityEngine;

public class SkateImpulse : BaseComponent
{
	#region Constants and statics

    private const float mk_fFarFogBegin                     = 4000.0f;

    private const float mk_fFarFogEnd                       = 4000.1f;

	#endregion
	
	#region Properties

	#region Public

	#endregion

	#region Serialized
        
    [SerializeField]
    private Rigidbody   m_oRigidBody = null;
        
    [SerializeField]
    private Vector3     m_vForceImpulse = Vector3.zero;

    [SerializeField]
    private float       m_fDelay = 0.0f;
    
    [SerializeField]
    private float       m_fDrag = 0.0f;

	#endregion

	#region Debug
	
	#endregion

	#region Private
    
    private TriggeredByTramp    m_oTrigger      = null;
    
    private Timer               m_oTimer        = null;

    private bool                m_bMoved        = false;

    #endregion

	#endregion

	#region Unity methods
    
    protected override void Awake()
    {
        base.Awake();
        
        //Register triggers
        m_oTrigger = gameObject.AddComponent<TriggeredByTramp>();
        
        //Add timer
        m_oTimer = gameObject.AddComponent<Timer>();
    }

	protected override void OnEnable()
	{
        base.OnEnable();

        m_oTrigger.OnTriggerTrampEnter += TrampEnter;
	}

	protected override void OnDisable()
	{
        base.OnDisable();

        m_oTrigger.OnTriggerTrampEnter -= TrampEnter;
	}

	#endregion

	#region Inherited methods

    private void TrampEnter()
    {
        if(!m_bMoved)
        {
            m_bMoved = true;

            RenderSettings.fogStartDistance     = mk_fFarFogBegin;
            RenderSettings.fogEndDistance       = mk_fFarFogEnd;

            // A delay of zero or less applies the push in the same frame; otherwise the timer
            // calls ApplyForce later.
            if(m_fDelay > 0)
                m_oTimer.Start(m_fDelay, ApplyForce);
            else
                ApplyForce();
        }
    }
    
    protected override void RestoreLastSpawnPointState()
    {
        // Clearing the flag lets the next tramp entry launch the body again.
        m_bMoved = false;
    }

    protected override void GodModeStarted()
    {
        // God mode sets drag to zero, so the body is no longer slowed by drag.
        m_oRigidBody.drag = 0.0f;
    }

	#endregion

	#region Private methods

    private void ApplyForce()
    {
        m_oRigidBody.isKinematic = false;
        m_oRigidBody.drag = m_fDrag;
        // AddRelativeForce uses the body's local axes and the default force mode, so this is a
        // single force application scaled by the physics step, not an impulse.
        m_oRigidBody.AddRelativeForce(m_vForceImpulse);
    }

	#endregion

	#region Callbacks

	#endregion

	#region Public methods

	#endregion

	#region Properties

	#region Public

	#endregion

	#region Serialized

	#endregion

	#region Debug

	#endregion

	#region Private

	#endregion
	
	#endregion
}
