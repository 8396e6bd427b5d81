using System;
using UnityEngine;

/// <summary>
/// Tells when objects of the set layers enter, stay in and leave its trigger.
/// </summary>
public class TriggeredByLayer : MonoBehaviour
{
    #region Events
    public event Action<GameObject> OnTriggerLayerEnter;
    public event Action<GameObject> OnTriggerLayerExit;
    public event Action<GameObject> OnTriggerLayerUpdate;
    #endregion

    #region Methods
    public void SetLayer(LayerMask lmLayer)
    {
    }
    #endregion
}
