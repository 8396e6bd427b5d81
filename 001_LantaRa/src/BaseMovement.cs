using UnityEngine;

/// <summary>
/// Movement of a world piece that starts when it is activated (a floatable terrain piece).
/// </summary>
public class BaseMovement : MonoBehaviour
{
    #region Methods
    public void Activate()
    {
    }
    #endregion
}
