using LantaRa;
using TBR;
using UnityEngine;

/// <summary>
/// A mask of the level: the power point of one god power. The tramp that reaches it (a trigger collider on it) is
/// handed it and walks to it with input off; taking it saves the power as owned, unlocks the god state and hides the
/// mask, which stays hidden on later starts.
/// </summary>
public class PowerUnlock : BaseComponent
{
    #region Variables
    [SerializeField]
    private EPower m_ePower;
    #endregion

    #region Unity Methods
    protected override void Start()
    {
        base.Start();

        if (GPManager.IsPowerOwned(m_ePower))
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

        InputSystem.DeactivateInput();
        ((FSMTrampData)TrampController.CharData).m_oPowerUnlock = this;
        TrampController.GoToPoint(transform.position);
    }
    #endregion

    #region Methods
    /// <summary>
    /// The tramp takes the mask: its power is owned (EMask.ACTIVE), the first mask is caught, input comes back on.
    /// </summary>
    public void Unlock()
    {
        SaveLoad.SetInt(Savenames.GodPowerPrefix + m_ePower, (int)EMask.ACTIVE);
        SaveLoad.SetInt(Savenames.FirstMaskCatched, 1);
        gameObject.SetActive(false);
        InputSystem.ActivateInput();
    }
    #endregion
}
