using System;
using TBR;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A key of the level. The tramp that reaches it (a trigger collider on it) is handed it and stops to take it
/// (CharStateTrampKeyInteraction). Once taken it is saved (KeyManager) and stays taken on later starts.
/// </summary>
public class Key : BaseComponent
{
    #region Events
    public event Action OnCollected;
    #endregion

    #region Variables
    private bool m_bCollected = false;
    #endregion

    #region Unity Methods
    /// <summary>
    /// Read in Awake, so objects that ask in their Start (BasedOnKeyTaken) see a key taken before.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_bCollected = KeyManager.IsKeyOwned(SceneManager.GetActiveScene().name, gameObject.name);
    }

    protected override void Start()
    {
        base.Start();

        KeyManager.ShowKeyCount(SceneManager.GetActiveScene().name);

        if (m_bCollected)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider oOther)
    {
        if (m_bCollected || !oOther.transform.IsChildOf(TrampTransform))
        {
            return;
        }

        ((FSMTrampData)TrampController.CharData).m_oKey = this;
        TrampController.GoToPoint(transform.position);
    }
    #endregion

    #region Methods
    /// <summary>
    /// The tramp takes the key: it is saved and hidden, and OnCollected is raised.
    /// </summary>
    public void Collect()
    {
        m_bCollected = true;
        KeyManager.AddKey(SceneManager.GetActiveScene().name, gameObject.name);
        gameObject.SetActive(false);

        if (OnCollected != null)
        {
            OnCollected();
        }
    }
    #endregion

    #region Properties
    public bool IsCollected
    {
        get { return m_bCollected; }
    }
    #endregion
}
