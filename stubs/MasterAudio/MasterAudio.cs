// Stand-in for MasterAudio (DarkTonic.MasterAudio), the sound library the game plays its sounds through: named
// groups of AudioSources that play, stop and mute; nothing is heard. Not the library's code; written from the callers.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    /// <summary>
    /// Each child of the MasterAudio object is a sound group named by the child; the AudioSources below it are the
    /// group's variations. A play takes the first variation not playing (else the first one).
    /// </summary>
    public partial class MasterAudio : MonoBehaviour
    {
        /// <summary>
        /// One variation of a group.
        /// </summary>
        public class AudioInfo
        {
            public AudioSource Source;
            internal float m_fBaseVolume = 1f;
            internal float m_fVolume = 1f;
        }

        public class AudioGroupInfo
        {
            public List<AudioInfo> Sources = new List<AudioInfo>();
            public bool IsMuted;

            /// <summary>
            /// The group's volume (SetGroupVolume), which the later plays keep.
            /// </summary>
            internal float m_fGroupVolume = 1f;
        }

        #region Variables
        private static MasterAudio s_oInstance;
        private static bool s_bMuteEverything;

        private readonly Dictionary<string, AudioGroupInfo> m_dicGroups = new Dictionary<string, AudioGroupInfo>();
        #endregion

        #region Messages
        private void Awake()
        {
            s_oInstance = this;
            s_bMuteEverything = false;
            m_dicGroups.Clear();
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform oGroup = transform.GetChild(i);
                AudioGroupInfo oInfo = new AudioGroupInfo();
                foreach (AudioSource oSource in oGroup.GetComponentsInChildren<AudioSource>(true))
                {
                    AudioInfo oAudio = new AudioInfo();
                    oAudio.Source = oSource;
                    oAudio.m_fBaseVolume = oSource.volume;
                    oAudio.m_fVolume = oSource.volume;
                    oInfo.Sources.Add(oAudio);
                }
                m_dicGroups[oGroup.name] = oInfo;
            }
        }

        private void OnDestroy()
        {
            if (s_oInstance == this)
            {
                s_oInstance = null;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The group of that name, or null if there is no such group (or no MasterAudio).
        /// </summary>
        public static AudioGroupInfo GetGroupInfo(string sType)
        {
            AudioGroupInfo oInfo;
            if (s_oInstance == null || sType == null || !s_oInstance.m_dicGroups.TryGetValue(sType, out oInfo))
            {
                return null;
            }
            return oInfo;
        }

        public static PlaySoundResult PlaySound(string sType, float fVolumePercentage = 1f, float? fPitch = null)
        {
            return Play(sType, fVolumePercentage, fPitch, null);
        }

        public static PlaySoundResult PlaySound3DAtVector3(string sType, Vector3 v3Position, float fVolumePercentage = 1f, float? fPitch = null)
        {
            return Play(sType, fVolumePercentage, fPitch, v3Position);
        }

        public static PlaySoundResult PlaySound3DAtTransform(string sType, Transform oSourceTrans, float fVolumePercentage = 1f, float? fPitch = null)
        {
            return Play(sType, fVolumePercentage, fPitch, oSourceTrans.position);
        }

        public static void StopAllOfSound(string sType)
        {
            AudioGroupInfo oInfo = GetGroupInfo(sType);
            if (oInfo != null)
            {
                foreach (AudioInfo oAudio in oInfo.Sources)
                {
                    oAudio.Source.Stop();
                }
            }
        }

        public static void MuteGroup(string sType)
        {
            SetGroupMuted(sType, true);
        }

        public static void UnmuteGroup(string sType)
        {
            SetGroupMuted(sType, false);
        }

        public static void MuteEverything()
        {
            s_bMuteEverything = true;
            ApplyVolumes();
        }

        public static void UnmuteEverything()
        {
            s_bMuteEverything = false;
            ApplyVolumes();
        }

        private static void SetGroupMuted(string sType, bool bMuted)
        {
            AudioGroupInfo oInfo = GetGroupInfo(sType);
            if (oInfo != null)
            {
                oInfo.IsMuted = bMuted;
                ApplyVolumes();
            }
        }

        /// <summary>
        /// A muted group (or everything muted) plays at volume 0; otherwise each variation at its own volume times
        /// the last play's percentage.
        /// </summary>
        private static void ApplyVolumes()
        {
            if (s_oInstance == null)
            {
                return;
            }
            foreach (AudioGroupInfo oInfo in s_oInstance.m_dicGroups.Values)
            {
                foreach (AudioInfo oAudio in oInfo.Sources)
                {
                    oAudio.Source.volume = oInfo.IsMuted || s_bMuteEverything ? 0f : oAudio.m_fVolume;
                }
            }
        }

        /// <summary>
        /// Plays a variation of the group, at a position if given; null when the group is missing or empty.
        /// </summary>
        private static PlaySoundResult Play(string sType, float fVolumePercentage, float? fPitch, Vector3? v3Position)
        {
            AudioGroupInfo oInfo = GetGroupInfo(sType);
            if (oInfo == null || oInfo.Sources.Count == 0)
            {
                return null;
            }
            AudioInfo oAudio = oInfo.Sources.Find(oCandidate => !oCandidate.Source.isPlaying) ?? oInfo.Sources[0];
            oAudio.m_fVolume = oAudio.m_fBaseVolume * fVolumePercentage * oInfo.m_fGroupVolume;
            oAudio.Source.volume = oInfo.IsMuted || s_bMuteEverything ? 0f : oAudio.m_fVolume;
            if (fPitch.HasValue)
            {
                oAudio.Source.pitch = fPitch.Value;
            }
            if (v3Position.HasValue)
            {
                oAudio.Source.transform.position = v3Position.Value;
            }
            oAudio.Source.Play();
            PlaySoundResult oResult = new PlaySoundResult();
            oResult.SoundPlayed = true;
            return oResult;
        }
        #endregion
    }

    /// <summary>
    /// What a play request did.
    /// </summary>
    public class PlaySoundResult
    {
        public bool SoundPlayed { get; set; }
    }
}
