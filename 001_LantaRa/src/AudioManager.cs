using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// The game's static front to MasterAudio: sounds, 3D sounds, voice-over, muting and the sound and
/// music switches.
/// </summary>
public static class AudioManager
{
    #region Methods
    public static void PlaySound(string sName, Vector3 v3Position)
    {
    }

    public static void PlaySound(string sName, Vector3 v3Position, bool bFlag)
    {
    }

    public static PlaySoundResult PlaySound(string sName, Vector3 v3Position, float fVolume, float fPitch)
    {
        return null;
    }

    /// <summary>
    /// Plays the sound following the transform.
    /// </summary>
    public static void Play3DSound(string sName, Transform oTransform)
    {
    }

    public static void Play3DSoundAtPosition(string sName, Vector3 v3Position)
    {
    }

    public static void Stop3DSound(string sName, Transform oTransform)
    {
    }

    public static void PlayVO(string sName)
    {
    }

    public static void StopVO()
    {
    }

    /// <summary>
    /// Changes the voice-over volume for a transition.
    /// </summary>
    public static void PlayVOChangeVolumeTransition()
    {
    }

    public static void MuteSound(string sName)
    {
    }

    public static void UnMuteSound(string sName)
    {
    }

    public static void MuteAll()
    {
    }

    public static void UnmuteAll()
    {
    }

    public static void SetMusicOn(bool bOn)
    {
    }

    public static void SetSoundOn(bool bOn)
    {
    }
    #endregion

    #region Properties
    public static bool MusicOn
    {
        get { return false; }
    }
    #endregion
}
