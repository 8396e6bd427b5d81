using UnityEngine;

/// <summary>
/// A fixed set of clones of one object, handed out in turn.
/// </summary>
public class Pool
{
    #region Variables
    protected int m_iCurrentElement;
    protected int m_iSize;
    #endregion

    #region Methods
    /// <summary>
    /// Makes iSize clones of oToClone, active or not as bSetActive says.
    /// </summary>
    public Pool(GameObject oToClone, int iSize, bool bSetActive)
    {
    }

    /// <summary>
    /// The element to use next.
    /// </summary>
    protected GameObject GetNextElement()
    {
        return null;
    }

    /// <summary>
    /// Chooses the element that GetNextElement hands out next.
    /// </summary>
    protected virtual void ComputeNextElement()
    {
    }
    #endregion

    #region Properties
    protected GameObject[] Elements
    {
        get { return null; }
    }

    protected int Size
    {
        get { return m_iSize; }
    }

    protected int CurrentElementID
    {
        get { return m_iCurrentElement; }
    }
    #endregion
}
