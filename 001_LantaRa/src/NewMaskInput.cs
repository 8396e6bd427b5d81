using System.Collections;
using LantaRa.InputSystem;
using UnityEngine;

/// <summary>
/// The mask that takes the tramp into the god state when the player selects the tramp.
/// </summary>
public class NewMaskInput : BaseComponent
{
    #region Variables
    [SerializeField]
    private Collider m_oTrampCollider;

    /// <summary>
    /// Seconds from selecting the tramp to the god state.
    /// </summary>
    [SerializeField]
    private float m_fTransitionTime = 1f;

    /// <summary>
    /// True when the player owns the mask on this level.
    /// </summary>
    [SerializeField]
    private bool m_bMaskInteractionAvailable;

    private bool m_bInTransition;
    #endregion

    #region Unity Methods
    protected override void OnEnable()
    {
        base.OnEnable();
        InputSystem.InputDispatcher.RegisterTo(eInputState.HUMANSTATE, eInputType.DOWN, eInputCommand.TOUCH_VIRTUAL_STICK, DownTouch);
        InputSystem.InputDispatcher.RegisterTo(eInputState.GODSTATE, eInputType.DOWN, eInputCommand.TOUCH_VIRTUAL_STICK, DownTouchInGodState);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        InputSystem.InputDispatcher.DeregisterTo(eInputState.HUMANSTATE, eInputType.DOWN, eInputCommand.TOUCH_VIRTUAL_STICK, DownTouch);
        InputSystem.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.DOWN, eInputCommand.TOUCH_VIRTUAL_STICK, DownTouchInGodState);
    }
    #endregion

    #region Methods
    /// <summary>
    /// True when the screen point is on the tramp.
    /// </summary>
    public bool IsTrampSelected(Vector3 v3Point)
    {
        Camera oCamera = Camera.main;
        return oCamera != null && m_oTrampCollider.bounds.IntersectRay(oCamera.ScreenPointToRay(v3Point));
    }

    /// <summary>
    /// A touch on the tramp, with the mask owned and outside pause, starts the way into the god state.
    /// </summary>
    private void DownTouch(Vector3 v3Point, int iID)
    {
        if (MaskInteractionAvailable && !m_bInTransition && !Paused && IsTrampSelected(v3Point))
        {
            StartCoroutine(TransitionToGodState());
        }
    }

    /// <summary>
    /// A touch on the tramp in the god state, outside pause, takes the mask off: back to the human state.
    /// </summary>
    private void DownTouchInGodState(Vector3 v3Point, int iID)
    {
        if (!Paused && IsTrampSelected(v3Point))
        {
            MaskManager.FinishGodMode();
        }
    }

    private IEnumerator TransitionToGodState()
    {
        m_bInTransition = true;
        yield return new WaitForSeconds(m_fTransitionTime);
        m_bInTransition = false;
        MaskManager.StartGodMode();
    }
    #endregion

    #region Properties
    public bool IsInTransitionToGodState
    {
        get { return m_bInTransition; }
    }

    /// <summary>
    /// True when the player may use the mask: owned on this level, or a mask caught (saved).
    /// </summary>
    public bool MaskInteractionAvailable
    {
        get { return m_bMaskInteractionAvailable || LantaRa.SaveLoad.GetInt(Savenames.FirstMaskCatched, 0) == 1; }
    }
    #endregion
}
