using System;
using UnityEngine;

/// <summary>
/// Tells when the tramp enters its trigger.
/// </summary>
public class TriggeredByTramp : MonoBehaviour
{
    #region Events
    public event Action OnTriggerTrampEnter;
    #endregion
}
