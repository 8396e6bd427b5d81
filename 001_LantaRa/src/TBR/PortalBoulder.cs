/*
 * A boulder that plays a portal animation when it reaches a snap position. When its x comes within
 * m_fMinDistanceForStart of a snap position whose paired portal has a destination, it turns
 * kinematic and plays the matching clip. Normal boulder updates are suspended until a timer set to
 * the clip's length ends. The portals, the snap positions and the two animation names are matched
 * by index. Pause freezes a playing clip by zeroing its frame rate.
 */
using UnityEngine;

namespace TBR
{
	public class PortalBoulder : Boulder
	{
		// Animation
		private const string mk_sBoulderAnimation_1 = "PortalBoulder01";
		private const string mk_sBoulderAnimation_2 = "PortalBoulder02";

		// Portal
		[SerializeField] [Header("Portal Boulder")] private Transform[] m_aoPossiblePortalSnapPosition = null;
		[SerializeField] private Portal[] m_aoPortals = null;
		[SerializeField] private float m_fMinDistanceForStart = 0.2f;

        /// <summary>
        /// Index i of the portal loop picks the animation, so portal slot i uses the i-th entry
        /// here.
        /// </summary>
        private readonly string[] m_asBoulderAnimations = new string[] { mk_sBoulderAnimation_1, mk_sBoulderAnimation_2 };

		// Timer
		private Timer m_oTimer = null;

		// Animation pause
		private Animation m_oAnimation = null;
		private bool m_bOnPortalAnimation = false;
		private string m_sPortalAnimation = string.Empty;
		private float m_fOriginalAnimFPS = 0f;

		protected override void Start()
		{
			base.Start();

			m_oTimer = gameObject.AddComponent<Timer>();
			m_oAnimation = GetComponent<Animation>();
		}

		protected override void Update()
		{
			// While the animation plays, the base boulder update (constraint and kinematic checks)
			// and snap detection are skipped.
			if (!m_bOnPortalAnimation)
			{
				base.Update();
				CheckPortalSnaps();
			}
		}

		private void CheckPortalSnaps()
		{ 
            // Find destination
            for (int i = 0; i < m_aoPortals.Length; i++)
			{
				if (m_aoPortals[i].DestinationPortal != null)
				{
                    // Example: a snap at x 10.0 and the boulder at x 10.1 give 0.1, below the
                    // default 0.2, so the animation starts.
                    if (Mathf.Abs(m_aoPossiblePortalSnapPosition[i].position.x - transform.position.x) < m_fMinDistanceForStart)
                    {
                        // Set status
                        m_bOnPortalAnimation = true;
						m_oRigidBody.isKinematic = true;
                        m_sPortalAnimation = m_asBoulderAnimations[i];
                        m_oAnimation.Play(m_sPortalAnimation);
                        // The timer runs for the clip's length, so PortalAnimationFinished fires
                        // when the clip ends.
                        m_oTimer.Start(m_oAnimation[m_sPortalAnimation].length, PortalAnimationFinished);
			        }
				}
			}
		}

		/// <summary>
		/// Restores physics and re-enables Update's snap checks.
		/// </summary>
		private void PortalAnimationFinished()
		{
			m_bOnPortalAnimation = false;
			m_oRigidBody.isKinematic = false;
		}

		protected override void Pause()
		{
			base.Pause();

			if (m_bOnPortalAnimation)
			{
				// The playing clip's frame rate is set to zero to freeze the animation and restored on
				// UnPause.
				m_fOriginalAnimFPS = m_oAnimation[m_sPortalAnimation].clip.frameRate;
				m_oAnimation[m_sPortalAnimation].clip.frameRate = 0f;
			}
		}

		protected override void UnPause()
		{
			base.UnPause();

			if (m_bOnPortalAnimation)
			{
				m_oAnimation[m_sPortalAnimation].clip.frameRate = m_fOriginalAnimFPS;
			}
		}
	}
}
