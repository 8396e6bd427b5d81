using UnityEngine;

/// <summary>
/// A rain cloud that the rain power grabs, drags and releases.
/// </summary>
public class Cloud : MonoBehaviour
{
    #region Methods
    public void Selected()
    {
    }

    public void Deselect()
    {
    }

    /// <summary>
    /// Moves the grabbed cloud towards the position.
    /// </summary>
    public void UpdatePosition(Vector3 v3Position)
    {
    }
    #endregion
}
