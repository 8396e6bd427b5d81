using System;
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// Plays one sound or music with a fade-in and stops it with a fade-out, telling when either fade
/// has ended. Fades run in real time, so they go on while the game is paused.
/// </summary>
public class AudioFade : MonoBehaviour
{
    #region Constants
    private const float mk_fDefaultFadeTime = 1f;
    #endregion

    #region Events
    public event Action OnAudioFadedIn;
    public event Action OnAudioFadedOut;
    #endregion

    #region Variables
    private enum EFadeState
    {
        IDLE,
        WAITING,
        FADING_IN,
        PLAYING,
        FADING_OUT
    }

    private EFadeState m_eState = EFadeState.IDLE;
    private string m_sSound;
    private Vector3 m_v3Position;
    private bool m_bIsMusic;
    private float m_fFadeTime;
    private float m_fDelay;
    /// <summary>
    /// The volume now, 0 to 1 of the group's own.
    /// </summary>
    private float m_fVolume;
    /// <summary>
    /// The volume when the fade-out began.
    /// </summary>
    private float m_fFadeOutFrom;
    private float m_fElapsed;
    #endregion

    #region Methods
    /// <summary>
    /// Plays the sound at the position after fDelay seconds, fading it in over fFadeTime. The same
    /// sound still playing fades back in from where it is, without starting over.
    /// </summary>
    public void PlayAndFadeIn(string sSound, Vector3 v3Position, float fFadeTime, float fDelay, bool bIsMusic)
    {
        bool bContinue = m_sSound == sSound && (m_eState == EFadeState.FADING_IN || m_eState == EFadeState.PLAYING || m_eState == EFadeState.FADING_OUT);
        if (!bContinue)
        {
            StopNow();
            m_fVolume = 0f;
        }
        m_sSound = sSound;
        m_v3Position = v3Position;
        m_bIsMusic = bIsMusic;
        m_fFadeTime = fFadeTime;
        m_fDelay = fDelay;
        m_fElapsed = 0f;
        m_eState = bContinue ? EFadeState.FADING_IN : EFadeState.WAITING;
        if (m_eState == EFadeState.WAITING && m_fDelay <= 0f)
        {
            StartPlaying();
        }
    }

    /// <summary>
    /// Plays the sound at the position with the default fade-in and no delay.
    /// </summary>
    public void PlayAndFadeIn(string sSound, Vector3 v3Position, bool bIsMusic)
    {
        PlayAndFadeIn(sSound, v3Position, mk_fDefaultFadeTime, 0f, bIsMusic);
    }

    /// <summary>
    /// Fades the sound out with the default fade time, then stops it.
    /// </summary>
    public void FadeOutAndStop()
    {
        FadeOutAndStop(mk_fDefaultFadeTime);
    }

    /// <summary>
    /// Fades the sound out over fFadeTime, then stops it and raises OnAudioFadedOut (at once when
    /// the time is 0 or nothing plays).
    /// </summary>
    public void FadeOutAndStop(float fFadeTime)
    {
        if (m_eState == EFadeState.IDLE || m_eState == EFadeState.WAITING || fFadeTime <= 0f)
        {
            FinishFadeOut();
            return;
        }
        m_fFadeTime = fFadeTime;
        m_fFadeOutFrom = m_fVolume;
        m_fElapsed = 0f;
        m_eState = EFadeState.FADING_OUT;
    }

    /// <summary>
    /// True from the request to play until the sound is stopped.
    /// </summary>
    public bool IsPlaying()
    {
        return m_eState != EFadeState.IDLE;
    }

    public void SetPitch(float fPitch)
    {
        MasterAudio.AudioGroupInfo oInfo = MasterAudio.GetGroupInfo(m_sSound);
        if (oInfo != null)
        {
            foreach (MasterAudio.AudioInfo oAudio in oInfo.Sources)
            {
                oAudio.Source.pitch = fPitch;
            }
        }
    }

    private void Update()
    {
        float fDelta = Time.unscaledDeltaTime;
        switch (m_eState)
        {
            case EFadeState.WAITING:
                m_fElapsed += fDelta;
                if (m_fElapsed >= m_fDelay)
                {
                    StartPlaying();
                }
                break;
            case EFadeState.FADING_IN:
                m_fElapsed += fDelta;
                SetVolume(m_fFadeTime > 0f ? Mathf.Max(m_fVolume, Mathf.Clamp01(m_fElapsed / m_fFadeTime)) : 1f);
                if (m_fVolume >= 1f)
                {
                    m_eState = EFadeState.PLAYING;
                    if (OnAudioFadedIn != null)
                    {
                        OnAudioFadedIn();
                    }
                }
                break;
            case EFadeState.FADING_OUT:
                m_fElapsed += fDelta;
                SetVolume(m_fFadeOutFrom * (1f - Mathf.Clamp01(m_fElapsed / m_fFadeTime)));
                if (m_fElapsed >= m_fFadeTime)
                {
                    FinishFadeOut();
                }
                break;
        }
    }

    private void StartPlaying()
    {
        AudioManager.PlaySound(m_sSound, m_v3Position, m_bIsMusic);
        SetVolume(0f);
        m_fElapsed = 0f;
        m_eState = EFadeState.FADING_IN;
    }

    private void FinishFadeOut()
    {
        StopNow();
        if (OnAudioFadedOut != null)
        {
            OnAudioFadedOut();
        }
    }

    private void StopNow()
    {
        if (m_eState != EFadeState.IDLE && m_eState != EFadeState.WAITING)
        {
            MasterAudio.StopAllOfSound(m_sSound);
        }
        m_eState = EFadeState.IDLE;
        m_fVolume = 0f;
    }

    private void SetVolume(float fVolume)
    {
        m_fVolume = fVolume;
        MasterAudio.SetGroupVolume(m_sSound, fVolume);
    }
    #endregion

    #region Properties
    /// <summary>
    /// True while a fade-out runs.
    /// </summary>
    public bool FadingOut
    {
        get { return m_eState == EFadeState.FADING_OUT; }
    }
    #endregion
}
