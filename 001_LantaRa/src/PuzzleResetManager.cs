using System;
using UnityEngine;

/// <summary>
/// Puts the puzzle that the tramp is in back to its start, from the pause menu.
/// </summary>
public class PuzzleResetManager : MonoBehaviour
{
    #region Types
    /// <summary>
    /// A puzzle: the area where the tramp is in it, and the parts put back by a reset.
    /// </summary>
    [Serializable]
    public class PuzzleData
    {
        public Collider m_oArea = null;
        public BaseComponent[] m_aoComponents = null;
    }
    #endregion

    #region Variables
    /// <summary>
    /// Found in the scene when not set.
    /// </summary>
    [SerializeField]
    private Keeper m_oKeeper;

    [SerializeField]
    private PuzzleData[] m_akPuzzles;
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
    /// <summary>
    /// Every part of the puzzle the tramp is in goes back to its start; outside any puzzle nothing
    /// happens.
    /// </summary>
    public void ResetCurrentPuzzle()
    {
        PuzzleData kPuzzle = CurrentPuzzle;
        if (kPuzzle == null)
        {
            return;
        }

        for (int i = 0; i < kPuzzle.m_aoComponents.Length; i++)
        {
            kPuzzle.m_aoComponents[i].ResetComponent();
        }
    }
    #endregion

    #region Properties
    /// <summary>
    /// The puzzle whose area holds the tramp, or null.
    /// </summary>
    private PuzzleData CurrentPuzzle
    {
        get
        {
            Vector3 v3Tramp = m_oKeeper.TrampTransform.position;
            for (int i = 0; i < m_akPuzzles.Length; i++)
            {
                if (m_akPuzzles[i].m_oArea.bounds.Contains(v3Tramp))
                {
                    return m_akPuzzles[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// A reset is offered only while the tramp is in a puzzle.
    /// </summary>
    public bool IsPuzzleResetAllowed
    {
        get { return CurrentPuzzle != null; }
    }
    #endregion
}
