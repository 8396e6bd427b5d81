using UnityEngine;

/// <summary>
/// A gate of the level: its door blocks the way until the gate opens.
/// </summary>
public class Gate : MonoBehaviour
{
    #region Variables
    [SerializeField]
    private GameObject m_oDoor;
    #endregion

    #region Methods
    /// <summary>
    /// Opens the gate at once, with no animation.
    /// </summary>
    public void ImmediateOpenGate()
    {
        m_oDoor.SetActive(false);
    }
    #endregion
}
