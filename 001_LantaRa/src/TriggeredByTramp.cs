/*
 * Raises OnTriggerTrampEnter once each time a collider on the tramp's object or any of its
 * children enters this trigger.
 */
using System;
using TBR;
using UnityEngine;

/// <summary>
/// Tells when the tramp enters its trigger.
/// </summary>
public class TriggeredByTramp : MonoBehaviour
{
    #region Events
    public event Action OnTriggerTrampEnter;
    #endregion

    #region Unity Methods
    private void OnTriggerEnter(Collider oOther)
    {
        // GetComponentInParent checks the collider's own object first, then its parents.
        if (OnTriggerTrampEnter != null && oOther.GetComponentInParent<FSMTrampController>() != null)
        {
            OnTriggerTrampEnter();
        }
    }
    #endregion
}
