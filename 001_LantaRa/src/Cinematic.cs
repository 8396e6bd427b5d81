using System.Collections;
using UnityEngine;

/// <summary>
/// A level cinematic, started by the GameManager. While it runs the player has no input and the
/// black bands hide the HUD; at its end the GameManager is told and input comes back.
/// </summary>
public class Cinematic : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Found in the scene when not set.
    /// </summary>
    [SerializeField]
    private Keeper m_oKeeper;

    [SerializeField]
    private float m_fDuration = 5f;

    /// <summary>
    /// May stay null: then the HUD is left as it is.
    /// </summary>
    [SerializeField]
    private GUI_BlackBands m_oBlackBands;
    #endregion

    #region Unity Methods
    private void Awake()
    {
        if (m_oKeeper == null)
        {
            m_oKeeper = FindObjectOfType<Keeper>();
        }
    }
    #endregion

    #region Methods
    public void StartCinematic()
    {
        m_oKeeper.GameManager.StartCinematic();
        m_oKeeper.InputSystem.DeactivateInput();

        if (m_oBlackBands != null)
        {
            m_oBlackBands.Show();
        }

        StartCoroutine(PlayCinematic());
    }

    private IEnumerator PlayCinematic()
    {
        yield return new WaitForSeconds(m_fDuration);

        StopCinematic();
    }

    /// <summary>
    /// The bands going away show the HUD again (GUI_BlackBands.Hide).
    /// </summary>
    private void StopCinematic()
    {
        if (m_oBlackBands != null)
        {
            m_oBlackBands.Hide();
        }

        m_oKeeper.GameManager.StopCinematic();
        m_oKeeper.InputSystem.ActivateInput();
    }
    #endregion
}
