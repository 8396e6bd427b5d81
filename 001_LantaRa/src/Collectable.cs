using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A collectable of the level that the tramp catches by touching it (a trigger collider on it);
/// the count lives in CollectableManager, a taken one stays taken on later starts.
/// </summary>
public class Collectable : BaseComponent
{
    #region Unity Methods
    protected override void Awake()
    {
        base.Awake();

        CollectableManager.RegisterCollectable(SceneManager.GetActiveScene().name, gameObject.name);
    }

    protected override void Start()
    {
        base.Start();

        CollectableManager.ShowCollectableCount(SceneManager.GetActiveScene().name);

        if (CollectableManager.IsCollected(SceneManager.GetActiveScene().name, gameObject.name))
        {
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider oOther)
    {
        if (!oOther.transform.IsChildOf(TrampTransform))
        {
            return;
        }

        CollectableManager.Collect(SceneManager.GetActiveScene().name, gameObject.name);
        gameObject.SetActive(false);
    }
    #endregion
}
