using System;
using TBR;
using UnityEngine;

/// <summary>
/// The final boss; tells when it is beaten, and the tramp then walks to the final door.
/// </summary>
public class FinalBoss : MonoBehaviour
{
    #region Events
    public event Action OnDeadBoss;
    #endregion

    #region Variables
    [SerializeField]
    private FSMTrampController m_oTrampController;

    /// <summary>
    /// Where the tramp walks to before going through the final door.
    /// </summary>
    [SerializeField]
    private Transform m_oFinalWinPoint;
    #endregion

    #region Methods
    /// <summary>
    /// The boss is beaten.
    /// </summary>
    public void Defeat()
    {
        if (OnDeadBoss != null)
        {
            OnDeadBoss();
        }
        m_oTrampController.GoToFinalWin(m_oFinalWinPoint.position);
    }
    #endregion
}
