/*
 * On each collision, plays a looping sound scaled by how hard the impact was and, for hits strong
 * enough, a pooled non-looping effect. Volume and pitch come from curves sampled at the squared
 * relative velocity. The last sound result and effect index are kept so that restoring the last
 * spawn point can stop both.
 */
namespace TBR
{
    using System;
    using UnityEngine;
    using DarkTonic.MasterAudio;
    using LantaRa;

    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(Collider))]
    public class CollisionSoundAndFX : BaseComponent
    {
        [SerializeField, Header("Sound"), Tooltip("Sound with loop")]
        private string m_sSoundToTrigger;
        [SerializeField, Tooltip("Curve volume variation depending on square magnitude of relative velocity")]
        private AnimationCurve m_cCollisionVolume;
        [SerializeField, Tooltip("Curve pitch variation depending on square magnitude of relative velocity")]
        private AnimationCurve m_cCollisionPitchValue;
        [Header("FX")]
        [SerializeField, Tooltip("Set a threshold of relative velocity square magnitude to trigger FX")]
        private float m_fThresholdRelativeVelocitySqrMagnitude = 5f;
        [SerializeField, Tooltip("Enum of FX no loop to play and stop if it's moving")]
        private SFXEnum m_eFX;

        [Header("Debug")]
        [SerializeField]
        private bool m_bDebug;

        PlaySoundResult m_oSoundResult;
        /// <summary>
        /// -1 means no effect has been started yet. Otherwise it holds the index returned by
        /// SFXManager.Play, which is used to look up and stop that effect instance.
        /// </summary>
        private int m_iFXIndex = -1;

        protected override void Awake()
        {
            base.Awake();
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (m_sSoundToTrigger != string.Empty)
            {
                // Using the squared magnitude avoids a square root. For example, a relative
                // velocity of (3, 4, 0) gives 25, and both curves are sampled at x = 25.
                m_oSoundResult = AudioManager.PlaySound(m_sSoundToTrigger, transform.position, m_cCollisionVolume.Evaluate(collision.relativeVelocity.sqrMagnitude), 
                    m_cCollisionPitchValue.Evaluate(collision.relativeVelocity.sqrMagnitude));
            }
            if (((m_iFXIndex == -1) || (SFXManager.GetSFX(m_eFX, m_iFXIndex).activeInHierarchy)) && CheckFX())
            {
                // With the default threshold of 5, a hit at relative speed 2 (squared 4) plays
                // only the sound, while a hit at speed 3 (squared 9) also spawns the effect.
                if (collision.relativeVelocity.sqrMagnitude > m_fThresholdRelativeVelocitySqrMagnitude)
                {
                    m_iFXIndex = SFXManager.Play(m_eFX, transform.position, false);
                }
            }
        }

        protected override void RestoreLastSpawnPointState()
        {
            base.RestoreLastSpawnPointState();
            StopSound();
            StopFX();
        }

        private void StopSound()
        {
            if (m_oSoundResult == null)
            {
                return;
            }

            AudioManager.Stop3DSound(m_sSoundToTrigger, transform);
            // Clearing the result makes a second StopSound call return early.
            m_oSoundResult = null;
        }

        private void StopFX()
        {
            if (m_iFXIndex == -1)
            {
                return;
            }

            SFXManager.Stop(m_eFX, m_iFXIndex, true);
        }

        private bool CheckFX()
        {
            return ((m_eFX != SFXEnum.COUNT) && (m_eFX != SFXEnum.INVALID));
        }
    }
}
