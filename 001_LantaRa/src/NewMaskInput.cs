using UnityEngine;

/// <summary>
/// The mask that takes the tramp into the god state when the player selects the tramp.
/// </summary>
public class NewMaskInput : MonoBehaviour
{
    #region Methods
    /// <summary>
    /// True when the screen point is on the tramp.
    /// </summary>
    public bool IsTrampSelected(Vector3 v3Point)
    {
        return false;
    }
    #endregion

    #region Properties
    public bool IsInTransitionToGodState
    {
        get { return false; }
    }

    /// <summary>
    /// True when the player may use the mask.
    /// </summary>
    public bool MaskInteractionAvailable
    {
        get { return false; }
    }
    #endregion
}
