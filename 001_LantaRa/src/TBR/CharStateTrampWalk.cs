/*
 * Walk state for the trampoline character, extending CharStateWalk with key, power-unlock and
 * portal handling. Move commands are routed by priority: key interaction first, then walking to a
 * power unlock, then a portal check before the normal walk. Jump commands may redirect the walk to
 * a portal's entry point. In virtual-stick mode, a portal trigger tracks a usable portal, and
 * pushing the stick up far enough walks into it. When a walk finishes, MovingFinished picks the
 * next animator trigger. The state also records walk time on exit and picks landing sounds from
 * the ground tag and fall height.
 */
using UnityEngine;
using System.Collections;

namespace TBR
{
	public class CharStateTrampWalk : CharStateWalk
	{
		[SerializeField] private PortalsManager m_oPortalManager = null;
		[SerializeField] private TrampPlayerInput m_oPlayerInput = null;
		[SerializeField] [Range(0.1f, 1.0f)] private float m_fMinYStickValueToEnterPortal = 0.6f;
		[SerializeField] [Header("Portal Virtual Stick")] private TriggeredByLayer m_oPortalTrigger = null;
		[SerializeField] private LayerMask m_lmPortalLayer = new LayerMask();
		[Header("Stats")]
		[SerializeField] private Statistics m_oStats = null;

		// High jump sound
		private const string mk_sHighJumpSuffix = "_high";
		private const string mk_sWaterEnterSound = "sfx_char_land_water_deep";
		[Header("Sounds")]
		[SerializeField] private float m_fMinJumpHeightForHighSound = 4f;

		// Grounding Sound
		private float m_fMinJumpHeightForGroundedSound = 1f;
		/// <summary>
		/// Maps ground tags to landing sound names; filled in SetupGroundingSounds and read in
		/// PlayGroundedSound.
		/// </summary>
		private Hashtable m_oSoundsTagAssociation = null;

		// FSM Triggers
		private const string mk_sGoToPA = "PAFromWalk";
		private const string mk_sGoToFinalWin = "WalkToFinalWin";
		private const string mk_sGoToPortalIn = "PortalInFromWalk";
		private const string mk_sGoToKeyInteraction = "KeyInteraction";

		// Portal VS stuff
		private Portal m_oPortalFound = null;
		private bool m_bGoingToPortalVS = false;

		// Reference to FSMTrampData
		private FSMTrampData m_oTrampData = null;

		// Stats bucle
		private float m_fStartWalkTime = 0f;

		protected override void SetupStateType()
		{
			base.SetupStateType();

			// The layer is set before InitPortalVSStuff subscribes, so only portal-layer objects
			// raise the events.
			m_oPortalTrigger.SetLayer(m_lmPortalLayer);

			// Portal VS
			InitPortalVSStuff();

			// Grounding sounds
			SetupGroundingSounds();
		}

		protected override void SetupStateInternal(ref FSMCharController.FSMCharControllerMoveEvent OnMoveEvent, ref FSMCharController.FSMCharControllerJumpEvent OnJumpEvent)
		{
			base.SetupStateInternal(ref OnMoveEvent, ref OnJumpEvent);

			// MoveCommand, JumpCommand, the portal checks and MovingFinished all read key, power
			// unlock, portal and final-win data through this cast reference.
			m_oTrampData = m_oCharData as FSMTrampData;

			// Clears the virtual-stick portal latch each time the state is set up, so a new walk
			// can target a portal again.
			m_bGoingToPortalVS = false;

			// Stats
			m_fStartWalkTime = Time.time;
		}

		protected override void MoveCommand(Vector3 vPosition)
		{
			// VS
			if (UsingVS && m_bGoingToPortalVS)
			{
				// Do not use the virtual stick to move
				return;
			}

			// Check if going to key key, power unlock or portal
			if (m_oTrampData.m_oKey != null)
			{
				// A pending key takes priority over every other move handling.
				SetTrigger(mk_sGoToKeyInteraction);
			}
			else if (m_oTrampData.m_oPowerUnlock != null)
			{
				// Example: at x 3 with the power unlock point at x 5, the gap of 2 exceeds the
				// minimum distance, so the character keeps walking; once within it, the PA trigger
				// fires.
				if (Mathf.Abs(Position.x - PointToReach.x) > m_fMinDistanceForMove)
				{
					InternalGoToPoint();
				}
				else
				{
					SetTrigger(mk_sGoToPA);
				}
			}
			else
			{
				// The portal check runs before the base walk and can replace PointToReach with a
				// portal's entry point.
				CheckPortalInteraction();
				base.MoveCommand(vPosition);
			}
		}

		protected override void JumpCommand(FSMCharController.JumpDirection eDirection)
		{
			// Without the virtual stick, a jump toward a valid portal becomes a walk to it instead
			// of a jump.
			if (!UsingVS)
			{
				CheckPortalInteraction();

				// Check if must go to portal or jump
				if (m_oTrampData.m_oTargetPortal != null)
				{
					InternalGoToPoint();
				}
				else
				{
					base.JumpCommand(eDirection);
				}
			}
			else
			{
				// Perform a jump. It will go to portal when finish the jump
				base.JumpCommand(eDirection);
			}
		}

		public override void UpdateTransitionIn()
		{
			base.UpdateTransitionIn();

			// The stick check also runs during transition-in, so a portal can be entered before
			// the state is fully active.
			if (UsingVS)
			{
				// Check portal interaction
				CheckPortalInteractionVS();
			}
		}

		public override void UpdateState()
		{
			base.UpdateState();

			// Check if status is checking for portal in
			if (UsingVS)
			{
				// Check portal interaction
				CheckPortalInteractionVS();
			}
		}

		public override void ExitBegin()
		{
			base.ExitBegin();

			// Bucle end
			float fStopTime = Time.time - m_fStartWalkTime;
			// Only walks longer than one second are counted; for example, a 0.8 s walk is not
			// added.
			if (fStopTime > 1f)
			{
				m_oStats.AddWalkTime(fStopTime);
			}
		}

		public override void Reset()
		{
			base.Reset();

			// Clears this state's own animator triggers, so a trigger that was set but not
			// consumed cannot fire after a reset.
			m_oAnimator.ResetTrigger(mk_sGoToPA);
			m_oAnimator.ResetTrigger(mk_sGoToPortalIn);
			m_oAnimator.ResetTrigger(mk_sGoToKeyInteraction);
			m_oAnimator.ResetTrigger(mk_sGoToFinalWin);
		}

		#region VS
		private void InitPortalVSStuff()
		{
			// Link trigger for Portal VS
			m_oPortalTrigger.OnTriggerLayerEnter += TriggerPortalEnter;
			// Enter and Update both record the portal only while it can be used; Exit clears it.
			m_oPortalTrigger.OnTriggerLayerExit += TriggerPortalExit;
			m_oPortalTrigger.OnTriggerLayerUpdate += TriggerPortalUpdate;
		}

		private void TriggerPortalEnter(GameObject obj)
		{
			Portal oPortal = obj.GetComponent<Portal>();
			if (oPortal != null && oPortal.CanBeUsed())
			{
				m_oPortalFound = oPortal;
			}
		}

		private void TriggerPortalUpdate(GameObject obj)
		{
			Portal oPortal = obj.GetComponent<Portal>();
			if (oPortal != null && oPortal.CanBeUsed())
			{
				m_oPortalFound = oPortal;
			}
		}

		private void TriggerPortalExit(GameObject obj)
		{
			Portal oPortal = obj.GetComponent<Portal>();
			// Only the recorded portal clears the field, so leaving a different portal keeps the
			// current one.
			if (oPortal == m_oPortalFound)
			{
				m_oPortalFound = null;
			}
		}
		#endregion

		private void CheckPortalInteraction()
		{
			if (m_oPortalManager != null)
			{
				// The portal found at the destination is dropped when it lies below the character.
				// For example, a portal at y 2 with the character at y 3 is discarded, so only
				// portals at or above the character's height are used.
				m_oTrampData.m_oTargetPortal = m_oPortalManager.GetPortalValidInPoint(PointToReach);

				// Check if exit have valid portal or is upward
				if (m_oTrampData.m_oTargetPortal != null)
				{
					// Check if portal is upward
					if (m_oTrampData.m_oTargetPortal.transform.position.y < Position.y)
					{
						m_oTrampData.m_oTargetPortal = null;
					}
					else
					{
						// Override point to reach
						PointToReach = m_oTrampData.m_oTargetPortal.PointToReach;
					}
				}
			}
		}

		private void CheckPortalInteractionVS()
		{
			// Skipped while a trigger change is pending or a portal walk has already started, so
			// one stick push starts one portal entry.
			if (!m_bTriggerChangeRequested && !m_bGoingToPortalVS && m_oPortalFound != null && m_oPortalFound.CanBeUsed())
			{
				// Check if virtual stick points up
				if (VSDirection.y >= m_fMinYStickValueToEnterPortal)
				{
					// Store portal
					m_oTrampData.m_oTargetPortal = m_oPortalFound;
					PointToReach = m_oTrampData.m_oTargetPortal.PointToReach;

					// This latch makes MoveCommand ignore the stick while the character walks to
					// the portal.
					m_bGoingToPortalVS = true;

					// Check if already in portal
					if (Mathf.Abs(Position.x - PointToReach.x) > m_fMinDistanceForMove)
					{
						InternalGoToPoint();
					}
					else
					{
						// Launch trigger
						SetTrigger(mk_sGoToPortalIn);
					}
				}
			}
		}

		private void SetupGroundingSounds()
		{
			m_oSoundsTagAssociation = new Hashtable();
			m_oSoundsTagAssociation.Add("Sand", "sfx_char_land_sand");
			m_oSoundsTagAssociation.Add("Rock", "sfx_char_land_rock");
			m_oSoundsTagAssociation.Add("Wood", "sfx_char_land_wood");
			m_oSoundsTagAssociation.Add("Crystal", "sfx_char_land_crystal");
			m_oSoundsTagAssociation.Add("Grass", "sfx_char_land_grass");
		}

		protected override void InternalForwardCollision(float fCorrectX)
		{
			base.InternalForwardCollision(fCorrectX);

			// Input collected before the forward collision is discarded.
			m_oPlayerInput.Discard();
		}

		protected override void PlayGroundedSound()
		{
			// Fall height is LastGroundedHeight minus the current y. Example: 5 − 0 = 5, which is
			// above 1, so a sound plays; it is also above 4, so "_high" is appended. Rock is used
			// when there is no nearest ground or its tag is not mapped.
			if (LastGroundedHeight - Position.y > m_fMinJumpHeightForGroundedSound)
			{
				// Find nearest ground
				string sSound = (string)m_oSoundsTagAssociation["Rock"];
				if (m_oCharGravity.NearestGround != null)
				{
					sSound = m_oSoundsTagAssociation.Contains(m_oCharGravity.NearestGround.tag) ? (string)m_oSoundsTagAssociation[m_oCharGravity.NearestGround.tag] : (string)m_oSoundsTagAssociation["Rock"];
				}

				// Check it's high jump
				string sHighSuffix = LastGroundedHeight - Position.y > m_fMinJumpHeightForHighSound ? mk_sHighJumpSuffix : string.Empty; ;
				sSound += sHighSuffix;

				// Empezar el sonido
				AudioManager.Play3DSoundAtPosition(sSound, m_oTargetTransform.position);
			}
		}

		protected override void PlayEnterInWaterSound()
		{
			string sSound = mk_sWaterEnterSound;
			// Unlike the ground sound, the water sound has no minimum height; only the high-jump
			// suffix depends on the fall.
			if (LastGroundedHeight - Position.y > m_fMinJumpHeightForHighSound)
			{
				sSound += mk_sHighJumpSuffix;
			}
			AudioManager.Play3DSoundAtPosition(sSound, m_oTargetTransform.position);
		}

		/// <summary>
		/// After reaching a point, the next trigger is chosen in order: portal entry, then power
		/// action, then final win, else the base behaviour.
		/// </summary>
		protected override void MovingFinished()
		{
			// Check it was going to portal returns IN
			if (m_oTrampData.m_oTargetPortal != null)
			{
				SetTrigger(mk_sGoToPortalIn);
			}
			// Check if it was going to power
			else if (m_oTrampData.m_oPowerUnlock != null)
			{
				SetTrigger(mk_sGoToPA);
			}
			else if (m_oTrampData.m_bFinalWin)
			{
				SetTrigger(mk_sGoToFinalWin);
			}
			else
			{ 
				base.MovingFinished();
			}
		}
	}
}
