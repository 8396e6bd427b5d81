/*
 * Counts open contacts with colliders on the chosen layers, from trigger and collision callbacks
 * alike, raising the enter event when the count goes from 0 to 1 and the exit event when it falls
 * back to 0.
 */
using System;
using UnityEngine;

/// <summary>
/// Tells when its object starts touching colliders on the layers, and when it touches none of them
/// any more (triggers or solid contacts alike).
/// </summary>
public class CollidedWithColliders : MonoBehaviour
{
    #region Events
    public event Action OnCollidedWithCollidersEnter;
    public event Action OnCollidedWithCollidersExit;
    #endregion

    #region Variables
    [SerializeField]
    private LayerMask m_lmColliders = -1;

    /// <summary>
    /// Each enter adds one and each exit takes one, so exit fires only after the last contact ends.
    /// </summary>
    private int m_iContacts;
    #endregion

    #region Monobehaviour events
    void OnTriggerEnter(Collider oOther)
    {
        Touch(oOther, 1);
    }

    void OnTriggerExit(Collider oOther)
    {
        Touch(oOther, -1);
    }

    void OnCollisionEnter(Collision oCollision)
    {
        Touch(oCollision.collider, 1);
    }

    void OnCollisionExit(Collision oCollision)
    {
        Touch(oCollision.collider, -1);
    }
    #endregion

    #region Methods
    private void Touch(Collider oOther, int iChange)
    {
        // On layer 3, bit 1 << 3 = 8 must be set in the mask; the default -1 sets every bit.
        if ((m_lmColliders.value & (1 << oOther.gameObject.layer)) == 0)
        {
            return;
        }

        m_iContacts += iChange;
        if (iChange > 0 && m_iContacts == 1)
        {
            if (OnCollidedWithCollidersEnter != null) OnCollidedWithCollidersEnter();
        }
        else if (iChange < 0 && m_iContacts == 0)
        {
            if (OnCollidedWithCollidersExit != null) OnCollidedWithCollidersExit();
        }
    }
    #endregion
}
