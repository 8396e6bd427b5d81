/*
 * Turns Unity's trigger enter and exit callbacks into events, raised only for colliders whose
 * object's layer is in the mask given to SetLayer; TriggeredByLayer reuses IsInLayer for stay.
 */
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

    #region Variables
    /// <summary>
    /// A default mask is 0, so no collider passes until SetLayer is called.
    /// </summary>
    private LayerMask m_lmLayer;
    #endregion

    #region Unity Methods
    private void OnTriggerEnter(Collider oOther)
    {
        if (OnTriggerLayerEnter != null && IsInLayer(oOther))
        {
            OnTriggerLayerEnter(oOther.gameObject);
        }
    }

    private void OnTriggerExit(Collider oOther)
    {
        if (OnTriggerLayerExit != null && IsInLayer(oOther))
        {
            OnTriggerLayerExit(oOther.gameObject);
        }
    }
    #endregion

    #region Methods
    public void SetLayer(LayerMask lmLayer)
    {
        m_lmLayer = lmLayer;
    }

    protected bool IsInLayer(Collider oOther)
    {
        // Tests the layer's bit, e.g. layer 9 checks 1 << 9 = 512 against the mask.
        return (m_lmLayer.value & (1 << oOther.gameObject.layer)) != 0;
    }
    #endregion
}
