using UnityEngine;

/// <summary>
/// A gate of the level.
/// </summary>
public class Gate : MonoBehaviour
{
    #region Methods
    /// <summary>
    /// Opens the gate at once, with no animation.
    /// </summary>
    public void ImmediateOpenGate()
    {
    }
    #endregion
}
