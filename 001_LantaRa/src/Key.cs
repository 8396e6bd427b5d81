using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A key of the level that the tramp collects by touching it (a trigger collider on it). Once
/// taken it is saved (KeyManager) and stays taken on later starts.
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
