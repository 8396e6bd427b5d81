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

    private bool m_bDefeated;
    #endregion

    #region Methods
    /// <summary>
    /// The boss is beaten, once (the sun's ray hits it on every frame it shines on it).
    /// </summary>
    public void Defeat()
    {
        if (m_bDefeated)
        {
            return;
        }
        m_bDefeated = true;
        if (OnDeadBoss != null)
        {
            OnDeadBoss();
        }
        m_oTrampController.GoToFinalWin(m_oFinalWinPoint.position);
    }
    #endregion
}
