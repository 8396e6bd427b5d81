using UnityEngine;

/// <summary>
/// Puts the puzzle that the tramp is in back to its start, from the pause menu.
/// </summary>
public class PuzzleResetManager : MonoBehaviour
{
    #region Methods
    public void ResetCurrentPuzzle()
    {
    }
    #endregion

    #region Properties
    public bool IsPuzzleResetAllowed
    {
        get { return false; }
    }
    #endregion
}
