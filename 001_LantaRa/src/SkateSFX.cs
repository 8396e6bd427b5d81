/*
 * Plays a particle effect only while a non-kinematic rigidbody has ground below it. Update
 * raycasts straight down each frame and starts or stops the particles to match, and a respawn
 * stops and clears them.
 */
using UnityEngine;

public class SkateSFX : BaseComponent
{
	#region Constants and statics

	#endregion
	
	#region Properties

	#region Public

	#endregion

	#region Serialized
        
    [SerializeField]
    private Rigidbody       m_oRigidBody = null;
    
    [SerializeField]
    private LayerMask       m_lmRayMask = 0;
    
    [SerializeField]
    private ParticleSystem  m_oParticles = null;

    [SerializeField]
    private float           m_fCastDistance = 1.0f;

	#endregion

	#region Debug
	
	#endregion

	#region Private
	
	#endregion

	#endregion

	#region Unity methods
    
    protected override void Start()
    {
        base.Start();
    }

    void Update()
    {
        // While the body is kinematic no check runs, so the particles keep whatever state they
        // had.
        if(!m_oRigidBody.isKinematic)
            CheckParticles();
    }
    
    #endregion

	#region Inherited methods
    
    protected override void RestoreLastSpawnPointState()
    {
        base.RestoreLastSpawnPointState();

        if(m_oParticles.isPlaying)
        {
            m_oParticles.Stop();
            // Clear also removes particles already emitted, which Stop alone would let finish.
            m_oParticles.Clear();
        }
    }
    
    #endregion

	#region Private methods
    
    void CheckParticles()
    {
        // The ray starts at this object's position rather than the rigidbody's, reaches
        // m_fCastDistance units down, and only hits layers in the mask.
        if(Physics.Raycast( transform.position,
                            -Vector3.up,
                            m_fCastDistance,
                            m_lmRayMask))
        {
            if(!m_oParticles.isPlaying)
                m_oParticles.Play();
        }
        else
        {
            if(m_oParticles.isPlaying)
                m_oParticles.Stop();
        }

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
