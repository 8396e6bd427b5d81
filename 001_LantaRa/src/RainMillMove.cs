using UnityEngine;

/// <summary>
/// The mill that the rain turns.
/// </summary>
public class RainMillMove : MonoBehaviour
{
    #region Properties
    /// <summary>
    /// How fast the mill turns; 0 when it stands still.
    /// </summary>
    public float MoveRatio
    {
        get { return 0f; }
    }
    #endregion
}
