/*
 * Controls a sun object that the player can either drag sideways across the screen or switch into
 * a rotate mode, in which it turns about its local Z axis to face the pointer or a chosen target.
 * Start measures the screen width in world units at the sun's depth and reparents the sun to the
 * main camera. While not paused, Update runs ComputeDrag when selected and otherwise the rotation
 * path when rotate mode is on, never both in one frame. Selection is tied to a pointer ID, and
 * changes to selection and rotate mode are raised as events that the ray component listens to.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class Sun : GameComponent
{
    #region Events
    /// <summary>
    /// Parameterless notification; each one is raised only after the matching state fields have
    /// been updated.
    /// </summary>
    public delegate void SunEvent();
    public event SunEvent OnSunSelected;
    public event SunEvent OnSunDeselected;
    public event SunEvent OnStopSunCanRotate;
    /// <summary>
    /// Raised when rotate mode switches on, including when Update restores it after input
    /// reactivates, since that path also goes through SunRotate.
    /// </summary>
    public event Action OnSunCanRotate;
    #endregion


    #region Constants
    /// <summary>
    /// Pointer ID that Update reads when rotate mode follows the pointer and no target is set.
    /// </summary>
    private const int m_kiValidButton = 0;
    #endregion

    #region SerializeFields
    /// <summary>
    /// Layer mask passed to Misc.GetSelectedObject in SelectSun when picking the sun under a press.
    /// </summary>
    [SerializeField]
    private LayerMask m_iSunLayer;
    /// <summary>
    /// Marker objects whose screen-space Y, read once in Start, bound the band inside which a drag
    /// may continue.
    /// </summary>
    [SerializeField]
    private GameObject m_oMaxLimitY;
    [SerializeField]
    private GameObject m_oMinLimitY;
    /// <summary>
    /// Largest rotation in degrees on either side of zero; Rotate clamps m_fCurrentZRotation to
    /// this range.
    /// </summary>
    [SerializeField]
    private float m_fMaxRotation;
    [SerializeField]
    private SunRay m_oSunRay;
    [SerializeField]
    private ParticleSystem m_oGodSFX;
    [SerializeField]
    private ParticleSystem m_oGodSFX_SmallScreen;
    [SerializeField]
    private ParticleSystem m_oSunSFX;
    [SerializeField]
    private ParticleSystem m_oActiveSunSFX;
    /// <summary>
    /// Multiplier for the sun particle start size in Start and for the sun's scale during god mode
    /// on screens that are not big.
    /// </summary>
    [SerializeField]
    private float m_fSizeScaleForSmallScreens = 1.33f;
    [SerializeField]
    private bool m_bChangSizeForSmallScreens = true;
    #endregion

    #region Fields
    /// <summary>
    /// Object chosen as a target; while it is non-null, Update turns the sun toward it and ignores
    /// the pointer.
    /// </summary>
    private GameObject m_oCurrentTarget;
    private float m_fCurrentZRotation;

    /// <summary>
    /// Set on input deactivation so that Update can restore rotate mode on the first frame input is
    /// active again.
    /// </summary>
    private bool m_bWasInputDeactivate = false;
    /// <summary>
    /// Whether rotate mode was on the last time ResetSunCanRotate ran; Update reads it to decide on
    /// restoring.
    /// </summary>
    private bool m_bWasSunCanRotate = false;
    private bool m_bSunCanRotate = false;
    /// <summary>
    /// Pixel Y bounds for dragging, taken from the two limit markers once in Start.
    /// </summary>
    private float m_fMaxLimitY, m_fMinLimitY;
    private bool m_bMouseRotate = false;
    #endregion

    #region Drag
    /// <summary>
    /// Viewport position of the dragging pointer at the previous accepted drag step.
    /// </summary>
    private Vector3 m_vLastViewportPosition;
    /// <summary>
    /// World-space width of the whole screen on the plane at the sun's Z, used to turn viewport
    /// deltas into world movement.
    /// </summary>
    private float m_fMaxMoveOnInputPlane;
    #endregion

    /// <summary>
    /// Pointer ID that owns the current drag, or -1 when the sun is not selected; SunRay checks for
    /// -1 before starting the ray.
    /// </summary>
    private int m_iMySelectionID = -1;
    /// <summary>
    /// Resting local position, refreshed when god mode starts while visible, and the local position
    /// the sun had when god mode ended.
    /// </summary>
    private Vector3 m_vOriginalPosition, m_vStartPositionFromGod;
    private Vector3 m_vOriginalScale = Vector3.one;
    private bool m_bSelected = false, m_bVisible = false;
    #region Properties
    public bool SunCanRotate
    {
        get { return m_bSunCanRotate; }
    }
    public bool MouseRotate
    {
        get { return m_bMouseRotate; }
    }
    public int MySelectionID
    {
        get { return m_iMySelectionID; }
    }
    public bool Selected
    {
        get { return m_bSelected; }
    }
    public bool IsVisible
    {
        get { return m_bVisible; }
    }
    /// <summary>
    /// Check if this sun is already emitting light.
    /// </summary>
    public bool IsSunRayActive
    {
        get { return m_oSunRay.IsActive; }
    }
    #endregion
    #region Accessors
    #endregion
    #region UnityCallbacks
    /// <summary>
    /// Initializes the event handlers.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // Taken before the sun is reparented to the camera below.
        m_vOriginalPosition = transform.localPosition;

        // Plane facing the camera through the sun's world Z. Rays from the bottom-left and
        // top-right screen corners meet it at two points whose X difference is the visible width
        // at that depth.
        Plane oRayCursorPlane = new Plane(Vector3.back, new Vector3(0.0f, 0.0f, transform.position.z));
        Misc.RayAndDistance oRayCursorViewportInit = Misc.GetRayToPlane(oRayCursorPlane, Camera.main.ViewportToScreenPoint(Vector3.zero));
        Vector3 v3PositionCursorInit = oRayCursorViewportInit.m_oRay.GetPoint(oRayCursorViewportInit.m_fRayDistance);
        Misc.RayAndDistance oRayCursorViewportEnd = Misc.GetRayToPlane(oRayCursorPlane, Camera.main.ViewportToScreenPoint(new Vector3(1, 1, 0)));
        Vector3 v3PositionCursorEnd = oRayCursorViewportEnd.m_oRay.GetPoint(oRayCursorViewportEnd.m_fRayDistance);

        // Example: corners landing at x = -8 and x = 8 give 16, so dragging across the full screen
        // moves the sun 16 units.
        m_fMaxMoveOnInputPlane = v3PositionCursorEnd.x - v3PositionCursorInit.x;

        // Assigning parent keeps the world position, so the sun stays where it is but now moves
        // with the camera.
        transform.parent = Camera.main.gameObject.transform;

        // Computed after reparenting, in pixels; ComputeDrag compares the pointer's Y against
        // them.
        m_fMaxLimitY = Camera.main.WorldToScreenPoint(m_oMaxLimitY.transform.position).y;
        m_fMinLimitY = Camera.main.WorldToScreenPoint(m_oMinLimitY.transform.position).y;

        m_vOriginalScale = transform.localScale;

        // The god-mode effect reference is replaced by its small-screen variant, so ShowGodFX and
        // the god-mode callbacks use that variant from then on. The sun particle's start size
        // grows once.
        if (!LantaRa.Quality.IsBigScreen() && m_bChangSizeForSmallScreens)
        {
            m_oGodSFX = m_oGodSFX_SmallScreen;
            m_oSunSFX.startSize *= m_fSizeScaleForSmallScreens;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Paired with the removal in OnDisable so that a disabled sun ignores input deactivation.
        InputSystem.OnInputDeactivate += InputDeactivate;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        InputSystem.OnInputDeactivate -= InputDeactivate;
    }

    /// <summary>
    /// Update the selected sun position with drag.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        // First active frame after a deactivation: if rotate mode was on when input dropped,
        // SunRotate switches it back on.
        if (m_bWasInputDeactivate && InputSystem.IsInputActive)
        {
            m_bWasInputDeactivate = false;
            if (m_bWasSunCanRotate)
            {
                SunRotate();
            }
        }

        // Drag takes priority over rotation. Rotation follows the pointer only in mouse-rotate
        // mode or when the cursor is hidden; a target the gamepad selected is followed instead.
        if (!Paused)
        {
            if (m_bSelected)
            {
                ComputeDrag();
            }
            else if (m_bSunCanRotate)
            {
                if (m_bMouseRotate || !Cursor.visible)
                {
                    PointerEventData oEventData;
                    if (m_oCurrentTarget != null)
                    {
                        // A target chosen by gamepad is followed instead of the pointer.
                        ComputeRotationToTarget();
                    }
                    else if (InputSystem.GetPointerEventData(m_kiValidButton, out oEventData))
                    {
                        // Uses the pointer's screen position directly; without a button-0 pointer
                        // event the rotation keeps its last value.
                        ComputeRotationToTarget(oEventData.position);
                    }
                }
            }
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Turns rotate mode off, and ResetSunCanRotate records whether it had been on so Update can
    /// restore it.
    /// </summary>
    void InputDeactivate()
    {
        m_bWasInputDeactivate = true;
        ResetSunCanRotate();
    }

    /// <summary>
    /// Interpolates from the position at god-mode end (ratio 0) back to the resting position (ratio
    /// 1); for example, 0.5 places the sun halfway.
    /// </summary>
    private void ComputeBackToHumanPosition(float fRatio)
    {
        transform.localPosition = Vector3.Lerp(m_vStartPositionFromGod, m_vOriginalPosition, fRatio);
    }

    private void ComputeRotationToTarget()
    {
        if (m_oCurrentTarget != null)
        {
            // Projects the target onto the screen and copies the sun's screen depth, so only the
            // screen X and Y differences form the direction.
            Vector3 v3Point = Camera.main.WorldToScreenPoint(m_oCurrentTarget.transform.position);
            v3Point.z = Camera.main.WorldToScreenPoint(transform.position).z;
            ComputeRotationToTarget(v3Point);
        }
    }

    private void ComputeRotationToTarget(Vector3 v3Point)
    {
        Vector3 v3ScreenSunPosition = Camera.main.WorldToScreenPoint(transform.position);

        v3Point.z = v3ScreenSunPosition.z;

        // Points from the pointer or target toward the sun. The angle VectorUtils.Angle returns
        // for it against Vector3.up about Vector3.forward becomes the Z rotation before clamping.
        Vector3 v3Direction = (v3ScreenSunPosition - v3Point).normalized;
        m_fCurrentZRotation = VectorUtils.Angle(Vector3.up, Vector3.forward, v3Direction);
        Rotate();
    }

    private void Rotate()
    {
        // Clamps to [-max, max]: with m_fMaxRotation 60, an angle of 75 becomes 60 and -80 becomes
        // -60. The result replaces the whole local rotation, so X and Y stay zero.
        if (m_fCurrentZRotation > m_fMaxRotation)
        {
            m_fCurrentZRotation = m_fMaxRotation;
        }
        else if (m_fCurrentZRotation < -m_fMaxRotation)
        {
            m_fCurrentZRotation = -m_fMaxRotation;
        }

        Vector3 v3Angles = Vector3.zero;
        v3Angles.z = m_fCurrentZRotation;

        transform.localRotation = Quaternion.Euler(v3Angles);
    }

    /// <summary>
    /// Moves the sun in the screen X coordinates.
    /// </summary>
    private void ComputeDrag()
    {
        PointerEventData oPointerEventData;
        // Only the pointer that started the drag moves the sun; if no event for it is found this
        // frame, nothing changes.
        if (InputSystem.GetPointerEventData(m_iMySelectionID, out oPointerEventData))
        {
            // Strictly between the two limits. Reaching either one ends the drag through
            // ForceDeselection, which also turns rotate mode off.
            if (oPointerEventData.position.y > m_fMinLimitY && oPointerEventData.position.y < m_fMaxLimitY)
            {
                Vector3 v3CurrentViewportPosition = Camera.main.ScreenToViewportPoint(oPointerEventData.position);
                // Only the horizontal viewport change is used. Example: the pointer moves from
                // viewport x 0.40 to 0.45 on a plane 16 units wide, so the sun moves 0.8 units
                // along the camera's right.
                Vector3 v3DeltaViewport = v3CurrentViewportPosition - m_vLastViewportPosition;

                Vector3 v3Diff = Vector3.zero;
                v3Diff.x += v3DeltaViewport.x * m_fMaxMoveOnInputPlane;

                Vector3 v3Displacement = Camera.main.transform.right * v3Diff.x;

                transform.position = transform.position + v3Displacement; 
                // Updated only inside the band, so the next delta is measured from the last
                // accepted position.
                m_vLastViewportPosition = v3CurrentViewportPosition;
            }
            else
            {
                ForceDeselection();
            }
        }
    }

    /// <summary>
    /// Starts sun ability.
    /// </summary>
    public void RotateSunMouse()
    {
        // Only sets the flag; Update then lets rotation follow the pointer even while the cursor
        // is visible.
        if (!m_bMouseRotate)
        {
            m_bMouseRotate = true;
        }
    }
    /// <summary>
    /// Stops sun ability.
    /// </summary>
    public void StopRotationSunMouse()
    {
        if (m_bMouseRotate)
        {
            m_bMouseRotate = false;
        }
    }

    public void SunRotate()
    {
        // Toggles rotate mode. Turning it on first ends any drag, because Update gives drag
        // priority over rotation.
        if (!m_bSunCanRotate)
        {
            if (m_bSelected)
            {
                ForceDeselection();
            }
            m_bSunCanRotate = true;
            // Deactivating, setting playOnAwake and reactivating restarts the effect from the
            // beginning.
            m_oActiveSunSFX.gameObject.SetActive(false);
            m_oActiveSunSFX.playOnAwake = true;
            m_oActiveSunSFX.gameObject.SetActive(true);

            if (OnSunCanRotate != null) OnSunCanRotate();
        }
        else
        {
            // Turning it off clears mouse rotation and hides the effect, then tells listeners;
            // SunRay responds by discarding its ray.
            ResetSunCanRotate();
            if (OnStopSunCanRotate != null) OnStopSunCanRotate();
        }
    }
    public void SelectSun(Vector3 v3Point, int iID)
    {
        // Ignored while already dragging or while in rotate mode.
        if (!m_bSelected)
        {
            if (!m_bSunCanRotate)
            {
                // Asks Misc.GetSelectedObject for a Sun at the press point on m_iSunLayer. A
                // different Sun instance is logged as an error and does not select this one.
                Sun oSelectedSun = Misc.GetSelectedObject<Sun>(v3Point, m_iSunLayer, 300f);

                if (oSelectedSun == this)
                {
                    m_bSelected = true;
                    m_iMySelectionID = iID;
                    // Seeds the drag so that the first ComputeDrag delta is measured from the
                    // press point.
                    m_vLastViewportPosition = Camera.main.ScreenToViewportPoint(v3Point);

                    if (OnSunSelected != null) OnSunSelected();
                }
                else if (oSelectedSun != null)
                {
                    Debug.LogError("More than one Sun in the scene!");
                }
            }
        }
    }
    public void DeselectSun(Vector3 v3Point, int iID)
    {
        if (m_bSelected)
        {
            // A release from a different pointer ID leaves the drag in place.
            if (m_iMySelectionID == iID)
            {
                ResetSunSelection();
            }
        }
    }
    private void ResetSunCanRotate()
    {
        // Records the prior state before clearing it; Update reads it once input becomes active
        // again.
        if (m_bSunCanRotate)
        {
            m_bWasSunCanRotate = true;
        }
        else
        {
            m_bWasSunCanRotate = false;
        }

        m_bSunCanRotate = false;
        m_bMouseRotate = false;

        // Stop and Clear remove live particles before the effect is hidden.
        if (m_oActiveSunSFX.gameObject.activeInHierarchy)
        {
            m_oActiveSunSFX.Stop();
            m_oActiveSunSFX.Clear();
            m_oActiveSunSFX.gameObject.SetActive(false);
        }
    }
    private void ResetSunSelection()
    {
        if (m_bSelected)
        {
            m_bSelected = false;
            // -1 means no owner; SunRay's ScreenSelection requires this value.
            m_iMySelectionID = -1;

            if (OnSunDeselected != null) OnSunDeselected();
        }
    }
    /// <summary>
    /// Clears both rotate mode and selection, but raises only OnSunDeselected, and only if the sun
    /// was selected; OnStopSunCanRotate is not raised.
    /// </summary>
    public void Reset()
    {
        ResetSunCanRotate();
        ResetSunSelection();
    }
    public void ForceDeselection()
    {
        // Passes the current owner's ID, so it acts only while the sun is selected.
        ForceDeselection(m_iMySelectionID);
    }
    public void ForceDeselection(int iID)
    {
        if (m_bSelected && m_iMySelectionID == iID)
        {
            // Ends the drag and rotate mode together.
            Reset();
        }
    }
    public void ShowGodFX()
    {
        m_oGodSFX.gameObject.SetActive(true);
        m_oGodSFX.Play();
    }
    public void Show()
    {
        // The visibility flag only gates the god-mode position handling below.
        m_bVisible = true;
    }
    public void Hide()
    {
        m_bVisible = false;
    }
    public void SetCurrentTarget(GameObject oTarget)
    {
        // A null target stops the ray; a non-null one turns the sun toward it at once instead of
        // waiting for Update.
        m_oCurrentTarget = oTarget;

        if (m_oCurrentTarget != null)
        {
            ComputeRotationToTarget();
        }
        else
        {
            m_oSunRay.StopShootOnTarget();
        }
    }
    public void CurrentTargetPressed()
    {
        m_oSunRay.ShootRayOnTarget();
    }
    public void CurrentTargetReleased()
    {
        m_oSunRay.StopShootOnTarget();
    }
    protected override void Pause()
    {
        base.Pause();
        // Pausing ends a drag and, through Reset, rotate mode as well.
        ForceDeselection();
 
    }
    protected override void UnPause()
    {
        base.UnPause();

    }
    protected override void GodModeStarted()
    {
        base.GodModeStarted();

        if (m_bVisible)
        {
            // While visible, the current local position becomes the place the sun returns to.
            m_vOriginalPosition = transform.localPosition;

            m_oGodSFX.gameObject.SetActive(true);
            m_oGodSFX.Play();
        }

        // Scales from the saved original, so repeated starts do not compound the enlargement.
        if (!LantaRa.Quality.IsBigScreen() && m_bChangSizeForSmallScreens)
        {
            transform.localScale = m_vOriginalScale * m_fSizeScaleForSmallScreens;
        }
    }
    protected override void GodModeFinished()
    {
        base.GodModeFinished();

        if (m_bVisible)
        {
            // Captured before snapping back, for use by ComputeBackToHumanPosition.
            m_vStartPositionFromGod = transform.localPosition;

            // Stops any iTween running on the sun so it cannot move the sun after the snap.
            iTween.Stop(gameObject);
            transform.localPosition = m_vOriginalPosition;

            Reset();
        }

        // The effect is stopped whether or not the sun is visible.
        m_oGodSFX.Stop();
        m_oGodSFX.gameObject.SetActive(false);

        if (!LantaRa.Quality.IsBigScreen() && m_bChangSizeForSmallScreens)
        {
            transform.localScale = m_vOriginalScale;
        }
    }
    #endregion
}
