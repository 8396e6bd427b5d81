using System;
using UnityEngine;

/// <summary>
/// Tells when objects of the set layers enter and leave its trigger.
/// </summary>
public class TriggeredByLayerNoStay : MonoBehaviour
{
    #region Events
    public event Action<GameObject> OnTriggerLayerEnter;
    public event Action<GameObject> OnTriggerLayerExit;
    #endregion

    #region Methods
    public void SetLayer(LayerMask lmLayer)
    {
    }
    #endregion
}
