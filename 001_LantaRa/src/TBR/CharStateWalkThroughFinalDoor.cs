/*
 * Cinematic state for the final door. On entry it opens the boss door, starts the end-game effect,
 * and uses iTween to move the character along the path points over m_fMoveToTime. iTween calls
 * UpdateTrampPos on each update and MoveFinished on completion, which ends the cinematic. A Timer
 * plays an optional sound after a delay through an AudioFade component, and SetupStateType adds
 * both of these components. Rotation is updated every frame during transition-in and the state
 * itself.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TBR
{
	public class CharStateWalkThroughFinalDoor : FSMCharState
	{
		private const string mk_sState = "CharWalkThroughFinalDoor";

		[SerializeField] [Header("Necessary links")] private CharRotation m_oCharRotation = null;
		[SerializeField] private CharGoToFinalWinCinematicAction m_oCharGoToFinalWinCinematicAction = null;
		[SerializeField] private FinalBoss_Animation m_oFinalBoss_Animation = null;
		[SerializeField] private ActivateAndPlayObjFXAnim m_oFX_EndGame = null;

		// Sounds on time
		[SerializeField] [Tooltip("Sound to play")] [Header("Sound")] private string m_sSound = string.Empty;
		[SerializeField] [Tooltip("Delay time for playing sound")] private float m_fDelayTime = 0f;
		[SerializeField] [Tooltip("Is music or sfx sound?")] private bool m_bIsMusic = false;
		[SerializeField] [Tooltip("If left empty it's played as a 2D sound")] private Transform m_trPosition = null;
		Timer m_oDelayTimer = null;
		AudioFade m_oAudioFade = null;

		// Move to final door
		[SerializeField] [Header("Move to final door")] private Transform[] m_aoPathPoints = new Transform[] { };
		[SerializeField] private float m_fMoveToTime = 7f;
		[SerializeField] private iTween.EaseType m_eEaseType = iTween.EaseType.easeOutSine;
		[SerializeField] [Tooltip("Fade in time")] private float m_fFadeInTime = 1f;

		protected override void SetupStateType()
		{
			// Set FSM state
			m_sState = mk_sState;

			// Setup components
			m_oDelayTimer = gameObject.AddComponent<Timer>();
			// Both helpers are added at setup, so EnterBegin and PlaySoundWalkThroughFinalDoor
			// expect SetupStateType to have run.
			m_oAudioFade = gameObject.AddComponent<AudioFade>();
		}

		/// <summary>
		/// No move or jump events are connected, so player input has no effect in this state.
		/// </summary>
		protected override void SetupStateInternal(ref FSMCharController.FSMCharControllerMoveEvent OnMoveEvent, ref FSMCharController.FSMCharControllerJumpEvent OnJumpEvent)
		{
			// Nothing
		}

		public override void UpdateTransitionIn()
		{
			base.UpdateTransitionIn();

			// Force rotation
			m_oCharRotation.UpdateComponent(Time.deltaTime);
		}

		public override void UpdateState()
		{
			base.UpdateState();

			// Update rotation
			m_oCharRotation.UpdateComponent(Time.deltaTime);
		}

		/// <summary>
		/// iTween finds the update and completion callbacks by their method names, so renaming
		/// UpdateTrampPos or MoveFinished stops the path move from working.
		/// </summary>
		public override void EnterBegin(Dictionary<string, string> dicData)
		{
			base.EnterBegin(dicData);

			// End boss animation
			m_oFinalBoss_Animation.OpenDoor();

			// FX end game
			m_oFX_EndGame.Play();

			// Start path move
			iTween.ValueTo(
				gameObject,
				iTween.Hash(
					"from", 0f,
					"to", 1f,
					"time", m_fMoveToTime,
					"easeType", m_eEaseType,
					"onupdate", "UpdateTrampPos",
					"onupdatetarget", gameObject,
					"oncomplete", "MoveFinished",
					"oncompletetarget", gameObject
					)
				);

			// Start sound delay
			m_oDelayTimer.Start(m_fDelayTime, PlaySoundWalkThroughFinalDoor);
		}

		private void PlaySoundWalkThroughFinalDoor()
		{
			// Play sound
			if (m_sSound != string.Empty)
			{
				// When no position transform is set, Vector3.zero is passed as the position.
				m_oAudioFade.PlayAndFadeIn(m_sSound, m_trPosition != null ? m_trPosition.position : Vector3.zero, m_fFadeInTime, 0f, m_bIsMusic);
			}
		}

		/// <summary>
		/// fValue is the eased 0 to 1 progress, mapped onto the whole path. Both the transform and
		/// the state's Position are set so they stay in step.
		/// </summary>
		private void UpdateTrampPos(float fValue)
		{
			// Walk through points
			Vector3 v3NewPos = iTween.PointOnPath(m_aoPathPoints, fValue);

			// Set to tramp
			m_oTargetTransform.position = v3NewPos;

			// Set to current position
			Position = v3NewPos;
		}

		private void MoveFinished()
		{
			m_oCharGoToFinalWinCinematicAction.FinishCinematic();
		}

		/// <summary>
		/// Uses a fixed one-second fade before stopping.
		/// </summary>
		public void FadeOutAndStopAudioFade()
		{
			m_oAudioFade.FadeOutAndStop(1f);
		}
	}
}
