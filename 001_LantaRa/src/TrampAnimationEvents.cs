/*
 * Receives animation event callbacks for the character. RandomIdle forwards to the idle state's
 * random idle selection, ignoring the side idle animation ID and firing at most once per 0.1
 * seconds.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class TrampAnimationEvents : MonoBehaviour
{
    private void ClimbAnimFinished()
    {
    }

    private void ExitLadderCinematicFinished()
    {
    }

    private void OnLadderCinematicFinished()
    {
    }

    private void PowerAcquisitionFinished()
    {
    }

    private void FromJumpToLadderAnimationFinished()
    {
    }

    private void ClimbFromSwimFinished()
    {
    }

    private void RandomIdle(int iAnim)
    {
        // A last time of zero means no idle has been triggered yet. Using realtimeSinceStartup
        // keeps the 0.1 s gap even when the time scale is 0.
        if (((m_fLastIdleTime == 0f) ||
             (Time.realtimeSinceStartup - m_fLastIdleTime >= 0.1f)) &&
            (iAnim != mk_iSideIdleID))
        {
            m_fLastIdleTime = Time.realtimeSinceStartup;
            if (m_oTrampIdle != null)
            {
                m_oTrampIdle.RandomIdle();
            }
        }
    }

    private const int mk_iSideIdleID = 99; // id of side animation to ignore in random idle

    [SerializeField]
    private TBR.CharStateTrampIdle m_oTrampIdle;

    private float m_fLastIdleTime;

}
