using System;
using UnityEngine;

/// <summary>
/// Plays one sound or music with a fade-in and stops it with a fade-out, telling when either fade
/// has ended.
/// </summary>
public class AudioFade : MonoBehaviour
{
    #region Events
    public event Action OnAudioFadedIn;
    public event Action OnAudioFadedOut;
    #endregion

    #region Methods
    /// <summary>
    /// Plays the sound at the position after fDelay seconds, fading it in over fFadeTime.
    /// </summary>
    public void PlayAndFadeIn(string sSound, Vector3 v3Position, float fFadeTime, float fDelay, bool bIsMusic)
    {
    }

    /// <summary>
    /// Plays the sound at the position with the default fade-in and no delay.
    /// </summary>
    public void PlayAndFadeIn(string sSound, Vector3 v3Position, bool bIsMusic)
    {
    }

    /// <summary>
    /// Fades the sound out with the default fade time, then stops it.
    /// </summary>
    public void FadeOutAndStop()
    {
    }

    /// <summary>
    /// Fades the sound out over fFadeTime, then stops it.
    /// </summary>
    public void FadeOutAndStop(float fFadeTime)
    {
    }

    public bool IsPlaying()
    {
        return false;
    }

    public void SetPitch(float fPitch)
    {
    }
    #endregion

    #region Properties
    /// <summary>
    /// True while a fade-out runs.
    /// </summary>
    public bool FadingOut
    {
        get { return false; }
    }
    #endregion
}
