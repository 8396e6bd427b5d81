using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// The game's static front to MasterAudio: sounds, 3D sounds, voice-over, muting and the sound and
/// music switches (kept in Options). Music groups follow the music switch, every other group the
/// sound switch.
/// </summary>
public static class AudioManager
{
    #region Variables
    /// <summary>
    /// The groups played so far, and which of them were played as music.
    /// </summary>
    private static readonly HashSet<string> s_asPlayed = new HashSet<string>();
    private static readonly HashSet<string> s_asMusic = new HashSet<string>();
    private static string s_sCurrentVO;

    /// <summary>
    /// The share of their volume that the other sounds keep while a voice-over plays.
    /// </summary>
    private const float mk_fVolumeUnderVO = 0.3f;

    /// <summary>
    /// True from the voice-over's volume transition until StopVO.
    /// </summary>
    private static bool s_bVOPlaying;
    #endregion

    #region Methods
    public static void PlaySound(string sName, Vector3 v3Position)
    {
        PlaySound(sName, v3Position, false);
    }

    /// <summary>
    /// Plays the sound at the position; bIsMusic puts it under the music switch.
    /// </summary>
    public static void PlaySound(string sName, Vector3 v3Position, bool bIsMusic)
    {
        Prepare(sName, bIsMusic);
        MasterAudio.PlaySound3DAtVector3(sName, v3Position);
    }

    public static PlaySoundResult PlaySound(string sName, Vector3 v3Position, float fVolume, float fPitch)
    {
        Prepare(sName, false);
        return MasterAudio.PlaySound3DAtVector3(sName, v3Position, fVolume, fPitch);
    }

    /// <summary>
    /// Plays the sound following the transform.
    /// </summary>
    public static void Play3DSound(string sName, Transform oTransform)
    {
        Prepare(sName, false);
        MasterAudio.PlaySound3DAtTransform(sName, oTransform);
    }

    public static void Play3DSoundAtPosition(string sName, Vector3 v3Position)
    {
        PlaySound(sName, v3Position, false);
    }

    /// <summary>
    /// Stops the sound that the transform played, whether it follows the transform (Play3DSound) or
    /// was played at its position (PlaySound): every playing variation of that sound stops.
    /// </summary>
    public static void Stop3DSound(string sName, Transform oTransform)
    {
        MasterAudio.StopAllOfSound(sName);
    }

    /// <summary>
    /// Plays a voice-over, stopping the one before.
    /// </summary>
    public static void PlayVO(string sName)
    {
        StopVO();
        s_sCurrentVO = sName;
        Prepare(sName, false);
        MasterAudio.PlaySound(sName);
        PlayVOChangeVolumeTransition();
    }

    /// <summary>
    /// Stops the voice-over and brings the other sounds back to their volume.
    /// </summary>
    public static void StopVO()
    {
        if (s_sCurrentVO != null)
        {
            MasterAudio.StopAllOfSound(s_sCurrentVO);
            s_sCurrentVO = null;
        }
        if (s_bVOPlaying)
        {
            s_bVOPlaying = false;
            ApplyVOVolumes();
        }
    }

    /// <summary>
    /// Called once a voice-over plays (GameManager: once it faded in, the level music faded out by
    /// then): the other sounds, and those played until StopVO, go down.
    /// </summary>
    public static void PlayVOChangeVolumeTransition()
    {
        s_bVOPlaying = true;
        ApplyVOVolumes();
    }

    public static void MuteSound(string sName)
    {
        MasterAudio.MuteGroup(sName);
    }

    public static void UnMuteSound(string sName)
    {
        MasterAudio.UnmuteGroup(sName);
    }

    /// <summary>
    /// Mutes every group played so far (one by one, so that a group can be unmuted again).
    /// </summary>
    public static void MuteAll()
    {
        foreach (string sName in s_asPlayed)
        {
            MasterAudio.MuteGroup(sName);
        }
    }

    public static void UnmuteAll()
    {
        foreach (string sName in s_asPlayed)
        {
            MasterAudio.UnmuteGroup(sName);
        }
    }

    public static void SetMusicOn(bool bOn)
    {
        Options.SetMusicOn(bOn);
        ApplySwitches();
    }

    public static void SetSoundOn(bool bOn)
    {
        Options.SetSoundOn(bOn);
        ApplySwitches();
    }

    /// <summary>
    /// Notes the group (and whether it is music) and mutes or unmutes it by its switch before it plays.
    /// </summary>
    private static void Prepare(string sName, bool bIsMusic)
    {
        s_asPlayed.Add(sName);
        if (bIsMusic)
        {
            s_asMusic.Add(sName);
        }
        ApplySwitch(sName);
        ApplyVOVolume(sName);
    }

    private static void ApplyVOVolumes()
    {
        foreach (string sName in s_asPlayed)
        {
            ApplyVOVolume(sName);
        }
    }

    /// <summary>
    /// Sounds other than the voice-over and the music (which their faders set) go down while a
    /// voice-over plays.
    /// </summary>
    private static void ApplyVOVolume(string sName)
    {
        if (sName != s_sCurrentVO && !s_asMusic.Contains(sName))
        {
            MasterAudio.SetGroupVolume(sName, s_bVOPlaying ? mk_fVolumeUnderVO : 1f);
        }
    }

    private static void ApplySwitches()
    {
        foreach (string sName in s_asPlayed)
        {
            ApplySwitch(sName);
        }
    }

    private static void ApplySwitch(string sName)
    {
        if (s_asMusic.Contains(sName) ? Options.IsMusicOn() : Options.IsSoundOn())
        {
            MasterAudio.UnmuteGroup(sName);
        }
        else
        {
            MasterAudio.MuteGroup(sName);
        }
    }
    #endregion

    #region Properties
    public static bool MusicOn
    {
        get { return Options.IsMusicOn(); }
    }
    #endregion
}
