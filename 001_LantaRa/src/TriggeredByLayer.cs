using System;
using UnityEngine;

/// <summary>
/// Tells when objects of the set layers enter, stay in and leave its trigger.
/// </summary>
public class TriggeredByLayer : TriggeredByLayerNoStay
{
    #region Events
    public event Action<GameObject> OnTriggerLayerUpdate;
    #endregion

    #region Unity Methods
    private void OnTriggerStay(Collider oOther)
    {
        if (OnTriggerLayerUpdate != null && IsInLayer(oOther))
        {
            OnTriggerLayerUpdate(oOther.gameObject);
        }
    }
    #endregion
}
