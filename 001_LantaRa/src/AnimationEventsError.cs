/*
 * Sets the attached Animator's "Dir" float to -1 as soon as the object loads, then fires its
 * "Trigger" one second later from a coroutine, and also receives an animation event from that
 * Animator.
 */
using UnityEngine;
using System.Collections;

public class AnimationEventsError : MonoBehaviour
{
    #region Private Members
    Animator m_oAnimationEventsErrorAnimator;
    int m_iTestCount;
    #endregion

    #region Monobeahviour event
    private void Awake()
    {
        // Assumes an Animator is on the same GameObject; the next line dereferences it without a
        // check.
        m_oAnimationEventsErrorAnimator = this.gameObject.GetComponent<Animator>();
        m_oAnimationEventsErrorAnimator.SetFloat("Dir", -1);
        StartCoroutine(WaitASecond());
    }
    #endregion
    #region Private Methods
    IEnumerator WaitASecond()
    {
        yield return new WaitForSeconds(1.0f);

        m_oAnimationEventsErrorAnimator.SetTrigger("Trigger");
    }
    #endregion
    #region Animator Event
    private void FromJumpToLadderAnimationFinished()
    {
        // Only the first event changes state, moving the counter from 0 to 1; every later call
        // finds it non-zero and does nothing.
        if(m_iTestCount == 0)
        {
            m_iTestCount++;
            return;
        }
    }
    #endregion
}
