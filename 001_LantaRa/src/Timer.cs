using System;
using UnityEngine;

/// <summary>
/// Calls back once a time (game time) has passed.
/// </summary>
public class Timer : MonoBehaviour
{
    #region Variables
    private Action m_oCallback;
    private float m_fTimeLeft;
    private bool m_bRunning;
    #endregion

    #region Methods
    /// <summary>
    /// Calls oCallback after fTime seconds; while a wait runs, this asks nothing new.
    /// </summary>
    public void Start(float fTime, Action oCallback)
    {
        Start(fTime, oCallback, false);
    }

    /// <summary>
    /// As above; with bRestart a running wait is dropped and the new one begins.
    /// </summary>
    public void Start(float fTime, Action oCallback, bool bRestart)
    {
        if (m_bRunning && !bRestart)
        {
            return;
        }
        m_oCallback = oCallback;
        m_fTimeLeft = fTime;
        m_bRunning = true;
    }

    /// <summary>
    /// Drops the running wait; its callback is not called.
    /// </summary>
    public void Discard()
    {
        m_bRunning = false;
        m_oCallback = null;
    }

    private void Update()
    {
        if (!m_bRunning)
        {
            return;
        }
        m_fTimeLeft -= Time.deltaTime;
        if (m_fTimeLeft <= 0f)
        {
            Action oCallback = m_oCallback;
            Discard();
            if (oCallback != null)
            {
                oCallback();
            }
        }
    }
    #endregion

    #region Properties
    public bool IsRunning
    {
        get { return m_bRunning; }
    }
    #endregion
}
