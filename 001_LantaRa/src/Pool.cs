using UnityEngine;

/// <summary>
/// A fixed set of clones of one object, handed out in turn.
/// </summary>
public class Pool
{
    #region Variables
    /// <summary>
    /// The element handed out last; -1 before the first, so the first handed out is element 0.
    /// </summary>
    protected int m_iCurrentElement;
    protected int m_iSize;

    private GameObject[] m_aoElements;
    #endregion

    #region Methods
    /// <summary>
    /// Makes iSize clones of oToClone beside it, active or not as bSetActive says. The original is
    /// only the model: it is switched off first, so no clone starts its work while being made.
    /// </summary>
    public Pool(GameObject oToClone, int iSize, bool bSetActive)
    {
        m_iSize = iSize;
        m_iCurrentElement = -1;
        m_aoElements = new GameObject[iSize];

        oToClone.SetActive(false);

        for (int i = 0; i < iSize; ++i)
        {
            GameObject oElement = Object.Instantiate(oToClone);
            oElement.transform.SetParent(oToClone.transform.parent, false);
            oElement.transform.localPosition = oToClone.transform.localPosition;
            oElement.transform.localRotation = oToClone.transform.localRotation;
            oElement.SetActive(bSetActive);
            m_aoElements[i] = oElement;
        }
    }

    /// <summary>
    /// The element to use next.
    /// </summary>
    protected GameObject GetNextElement()
    {
        ComputeNextElement();
        return m_aoElements[m_iCurrentElement];
    }

    /// <summary>
    /// Chooses the element that GetNextElement hands out next: the one after the current, back to
    /// the first after the last.
    /// </summary>
    protected virtual void ComputeNextElement()
    {
        m_iCurrentElement = (m_iCurrentElement + 1) % m_iSize;
    }
    #endregion

    #region Properties
    protected GameObject[] Elements
    {
        get { return m_aoElements; }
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
