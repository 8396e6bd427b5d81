/*
 * A physics boulder built on MovingPlatform. It keeps its z fixed by rewriting the position in
 * FixedUpdate, and freezes z rotation while a trampoline controller is among its children. It can
 * go kinematic while offscreen and asleep. It saves and restores its motion around pause, and
 * returns to its start pose on restart or spawn-point restore unless a linked spawn point has
 * fired. Start captures the constraints and initial pose that CheckConstraints and ResetComponent
 * later rely on, so those must not run before Start.
 */
using UnityEngine;

namespace TBR
{
	[RequireComponent(typeof(Rigidbody))]
	[RequireComponent(typeof(Collider))]
	public class Boulder : MovingPlatform
	{
        [SerializeField] [Tooltip("Reset to initial position and rotation if respawn")]
        private bool m_bResetAtRespawn = false;

        [SerializeField] [Tooltip("Freeze z rotation if something becomes its child except the effect")]
        [Header("General")] private bool m_bFreezeRotation = true;
        [SerializeField] private bool m_bIsKinematicWhenInvisibleAndSleeping = true;

        [SerializeField] private bool m_bForceFreezePosZ = true;

        [Header("Spawn point reset")]
        [SerializeField] [Tooltip("Spawn point to link if need to be somewhere when reached a spawnpoint")]
        private BasedOnSpawnPoint m_oBasedOnSpawnPoint = null;

        [Header("Debug")]
        [SerializeField] private bool m_bDebug = false;

        private RigidbodyConstraints m_oNormalConstraints       = new RigidbodyConstraints();
        private RigidbodyConstraints m_oFreezedConstraints      = new RigidbodyConstraints();
        private bool                 m_bNormalConstraints       = true;

        // Kinematic rest
        private Vector3 m_v3InitPos;
        private Quaternion m_qInitRot;

		protected Rigidbody m_oRigidBody               = null;
        private bool        m_bVisible                 = false;

        private bool m_bCheckKinematic                 = false;

		// Pause
		private Vector3 m_v3Velocity                   = Vector3.zero; // Useable for velocity
		private Vector3 m_v3AngularVelocity            = Vector3.zero; // Useable for velocity
		private bool m_bWasKinematic                   = false;

        // Keep z
        private float m_fPosZ                          = 0f;

		#region MB calls
		protected override void Start()
		{
			base.Start();

			m_oRigidBody = GetComponent<Rigidbody>();

			if (m_bForceFreezePosZ)
		    {
		        // The physics z-position freeze is removed, and z is instead pinned in FixedUpdate
		        // to the value captured on the next line.
		        m_oRigidBody.constraints &= ~RigidbodyConstraints.FreezePositionZ;
		        m_fPosZ = m_oTransform.position.z;
		    }

		    m_oNormalConstraints = m_oRigidBody.constraints;
		    // The frozen set is the normal set plus FreezeRotationZ, so switching back to
		    // m_oNormalConstraints restores exactly the constraints from Start.
		    m_oFreezedConstraints = m_oNormalConstraints | RigidbodyConstraints.FreezeRotationZ;

            // ResetComponent teleports back to this pose, recorded after base.Start.
            m_v3InitPos = transform.position;
            m_qInitRot = transform.rotation;

            if (m_bIsKinematicWhenInvisibleAndSleeping)
            {
                // With this option the boulder starts kinematic and only becomes dynamic when
                // OnBecameVisible fires.
                m_oRigidBody.isKinematic = true;
            }
        }

        /// <summary>
        /// Unity visibility callback. Becoming visible makes the body dynamic at once and cancels
        /// any pending sleep check.
        /// </summary>
        private void OnBecameVisible()
        {
            if (!m_bIsKinematicWhenInvisibleAndSleeping)
            {
                return;
            }

            m_bVisible = true;
            m_bCheckKinematic = false;

            m_oRigidBody.isKinematic = false;
        }

        /// <summary>
        /// Becoming invisible does not switch to kinematic right away; it only arms CheckKinematic,
        /// which waits for the body to sleep.
        /// </summary>
        private void OnBecameInvisible()
        {
            if (!m_bIsKinematicWhenInvisibleAndSleeping)
            {
                return;
            }

            m_bVisible = false;
            m_bCheckKinematic = true;
        }

		protected override void Update()
		{
            base.Update();

            CheckConstraints();
            CheckKinematic();
		}

        protected void FixedUpdate()
        { 
            // The z pin is skipped while kinematic, since nothing physical moves the body then.
            if (m_bForceFreezePosZ && !m_oRigidBody.isKinematic)
            {
                Vector3 v3Pos = m_oTransform.position;
                v3Pos.z = m_fPosZ;
                m_oTransform.position = v3Pos;
            }
        }
		#endregion

        protected override void Pause()
        {
            base.Pause();

			// The pre-pause motion and kinematic flag are stored here, and the body is held
			// kinematic until UnPause.
			m_v3Velocity = m_oRigidBody.velocity;
			m_v3AngularVelocity = m_oRigidBody.angularVelocity;
			m_bWasKinematic = m_oRigidBody.isKinematic;
            m_oRigidBody.isKinematic = true;
        }

        protected override void UnPause()
        {
            base.UnPause();
            // The kinematic flag is restored first, so the saved velocities are applied to the
            // body in the state it had before pausing.
            m_oRigidBody.isKinematic = m_bWasKinematic;
            m_oRigidBody.velocity = m_v3Velocity;
            m_oRigidBody.angularVelocity = m_v3AngularVelocity;
        }

        public override void ResetComponent()
        {
            base.ResetComponent();

            // The body is made kinematic before teleporting. The matching visibility callback is
            // then replayed, so a visible boulder becomes dynamic again and an invisible one
            // re-arms the sleep check.
            if (m_bIsKinematicWhenInvisibleAndSleeping)
            {
                m_oRigidBody.isKinematic = true;

                // Restore pos and rot
                transform.position = m_v3InitPos;
                transform.rotation = m_qInitRot;

                if (m_bVisible)
                    OnBecameVisible();
                else
                    OnBecameInvisible();
            }
            else
            {
                // Without visibility handling, the body is made kinematic only during the teleport
                // and then given back its previous flag.
                bool prevIsKinematic = m_oRigidBody.isKinematic;

                // Restore pos and rot
                m_oRigidBody.isKinematic = true;
                transform.position = m_v3InitPos;
                transform.rotation = m_qInitRot;
                m_oRigidBody.isKinematic = prevIsKinematic;
            }

            // Clearing the saved pause state stops a later UnPause from reapplying motion from
            // before the reset.
            m_v3Velocity = Vector3.zero;
            m_v3AngularVelocity = Vector3.zero;
            m_bWasKinematic = m_oRigidBody.isKinematic;
        }

        protected override void GameRestarted()
        {
            base.GameRestarted();

            if (m_bResetAtRespawn)
            {
                // Same rule as RestoreLastSpawnPointState: a null spawn point means always reset,
                // and a fired one keeps the boulder where it is.
                if (m_oBasedOnSpawnPoint == null || !m_oBasedOnSpawnPoint.IsSpawnPointFired)
                {
                    ResetComponent();
                }
            }
        }

        protected override void RestoreLastSpawnPointState()
        {
            base.RestoreLastSpawnPointState();

            if (m_bResetAtRespawn)
            {
                if (m_oBasedOnSpawnPoint == null || !m_oBasedOnSpawnPoint.IsSpawnPointFired)
                {
                    ResetComponent();
                }
            }
        }

        private void CheckKinematic()
        { 
            // All four conditions are needed: the option is on, the boulder is offscreen,
            // OnBecameInvisible armed the check, and physics reports the body asleep. The flag is
            // then cleared, so the switch happens once per invisibility.
            if (m_bIsKinematicWhenInvisibleAndSleeping && !m_bVisible && m_bCheckKinematic && m_oRigidBody.IsSleeping())
            {
                m_oRigidBody.isKinematic = true;
                m_bCheckKinematic = false;
            }
        }

        private void CheckConstraints()
        {
            // When the last child leaves, the normal constraints return. m_bNormalConstraints
            // stops either branch from reassigning constraints every frame.
            if (transform.childCount == 0 && !m_bNormalConstraints)     // Destroy joint checked when player removes from trigger
            {
                m_oRigidBody.constraints = m_oNormalConstraints;
                m_bNormalConstraints = true;
            }
            // Trampoline controller has entered in the object
            else if (m_bFreezeRotation && transform.childCount > 0 && m_bNormalConstraints && gameObject.GetComponentInChildren<FSMTrampController>() != null)
            {
                // GetComponentInChildren also searches the boulder's own object, so a controller
                // there counts too.
                m_oRigidBody.constraints = m_oFreezedConstraints;
                m_bNormalConstraints = false;
            }
        }
	}
}
