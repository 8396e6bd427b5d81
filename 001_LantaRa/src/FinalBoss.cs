using System;
using UnityEngine;

/// <summary>
/// The final boss; tells when it is beaten.
/// </summary>
public class FinalBoss : MonoBehaviour
{
    #region Events
    public event Action OnDeadBoss;
    #endregion
}
