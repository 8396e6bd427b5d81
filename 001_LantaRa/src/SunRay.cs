/*
 * Draws and drives the sun's light beam. Each frame while active, the detached ray object is
 * placed where the screen projection of a reference point on the sun meets a camera-facing plane.
 * It is hidden when the nearest hit on its line back to that point is neither the point nor the
 * sun; otherwise it casts along its own down axis. A SunReflectionSurface hit bends the beam into
 * pooled segments, up to mk_iMaxRays of them, and the last plain hit gets HitBySun calls and an
 * end particle. Presses in god state or ShootRayOnTarget turn the ray on, and DiscardRay turns it
 * off.
 */
using UnityEngine;
using LantaRa;
using LantaRa.InputSystem;

public class SunRay : GameComponent
{
    #region constants
    /// <summary>
    /// Pointer ID accepted for presses and releases; with a joystick controller, any ID is
    /// accepted.
    /// </summary>
    private const int m_kiValidButton = 0;
    /// <summary>
    /// Caps the reflected segment pool. The hit-object list takes the first hit plus one per
    /// bounce, so it holds mk_iMaxRays + 1 entries.
    /// </summary>
    private const int mk_iMaxRays = 6;
    /// <summary>
    /// Length of the visible beam casts, and of the beam drawn when nothing is hit; the
    /// line-of-sight check in UpdateRayPosition uses 500 instead.
    /// </summary>
    private const float mk_fMaxRayDistance = 200f;
    #endregion

    #region SerializeFields
    /// <summary>
    /// Sun whose selection and rotate-mode events switch this ray off; a hit on it does not count
    /// as blocking the line of sight.
    /// </summary>
    [SerializeField]
    private Sun m_oSun;
    [SerializeField]
    private LayerMask m_iSunLayer;
    /// <summary>
    /// Point on the sun that the ray follows: its screen position places the ray and its rotation
    /// aims it.
    /// </summary>
    [SerializeField]
    private Transform m_oSunRayReferencePoint;
    /// <summary>
    /// First beam segment, and also the template cloned for the reflected-segment pool.
    /// </summary>
    [SerializeField]
    private GameObject m_oRayGraphic;
    /// <summary>
    /// Texture tiling along a segment is this value divided by the segment length, so the texture
    /// keeps a fixed world size instead of stretching.
    /// </summary>
    [SerializeField]
    private float m_fUVStretchOnY = 1f;
    /// <summary>
    /// Scroll speed of the texture offset, in UV units per second.
    /// </summary>
    [SerializeField]
    private float m_fUVSpeedOnY = 1f;
    [SerializeField]
    private float m_fRayWidth = 1f;
    [SerializeField]
    private LayerMask m_lmRayCollisionLayerMask;
    [SerializeField]
    private ParticleSystem m_oBaseRayParticle;
    [SerializeField]
    private ParticleSystem m_oEndRayParticle;
    [SerializeField]
    private string m_sRayStill = "sfx_powers_celestial_ray_still";
    [SerializeField]
    private string m_sRayMoveStart = "sfx_powers_celestial_ray_move";
    [SerializeField]
    private string m_sRayMoveLoop = "sfx_powers_celestial_ray_loop";
    /// <summary>
    /// Seconds of continued movement after the move-start sound before the loop sound begins.
    /// </summary>
    [SerializeField]
    private float m_fTimeBeforeStartMoveLoop = 0.5f;
    [SerializeField]
    private bool m_bDebug;

    #endregion


    #region Fields
    /// <summary>
    /// Set when a screen press starts the ray; together with m_bSunSelected, it decides whether
    /// UpdateRayVisual keeps the visuals.
    /// </summary>
    bool m_bIsMouse;
    /// <summary>
    /// Zero means no previous position, so CheckMoveSound treats the next frame as not moving.
    /// </summary>
    private Vector3 m_vLastRayPosition = Vector3.zero;
    private float m_fMoveTimeElapsed = 0f;
    private bool m_bActive = false;
    /// <summary>
    /// Result of the line-of-sight test in UpdateRayPosition; false hides the visuals while the ray
    /// stays active.
    /// </summary>
    private bool m_bRayVisible = false;
    private bool m_bMovingSoundPlaying = false;
    private bool m_bMovingLoopPlaying = false;
    private bool m_bSunSelected = false;

    /// <summary>
    /// Camera-facing plane at world Z 0 by default; ChangeRayPlaneZ moves it.
    /// </summary>
    Plane m_oRayPositionPlane = new Plane(Vector3.back, Vector3.zero);

    /// <summary>
    /// Track whether the base and end particles are running, so each is started and stopped only
    /// once.
    /// </summary>
    private bool m_bRayBaseActive = false;
    private bool m_bRayEndActive = false;

    /// <summary>
    /// Objects hit this frame, first hit then one per bounce; m_iHitBySunCount is the next free
    /// slot.
    /// </summary>
    GameObject[] m_aoObjectHitBySun;
    int m_iHitBySunCount = 0;

    /// <summary>
    /// Renderer of the first segment, fetched once; pool segments fetch their renderers on each
    /// use.
    /// </summary>
    private Renderer m_oGraphicRayRenderer;
    private GameObject[] m_aoGraphicRays;
    #endregion

    #region Properties
    public bool IsActive
    {
        get { return m_bActive; }
    }
    #endregion
    #region Accessors

    #endregion
    #region UnityCallbacks
    protected override void OnEnable()
    {
        base.OnEnable();

        m_oSun.OnSunSelected += SunSelected;
        m_oSun.OnSunDeselected += SunDeselected;
        m_oSun.OnStopSunCanRotate += DiscardRay;
        // Presses and releases are routed here only in GODSTATE; every subscription is mirrored in
        // OnDisable.
        InputSystem.InputDispatcher.RegisterTo(LantaRa.InputSystem.eInputState.GODSTATE, LantaRa.InputSystem.eInputType.DOWN, LantaRa.InputSystem.eInputCommand.DOWN, ScreenSelection);
        InputSystem.InputDispatcher.RegisterTo(LantaRa.InputSystem.eInputState.GODSTATE, LantaRa.InputSystem.eInputType.UP, LantaRa.InputSystem.eInputCommand.UP, ScreenDeselection);
        // Any input state change or input deactivation discards the ray.
        InputSystem.OnStateChanged += Reset;
        InputSystem.OnInputDeactivate += Reset;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        m_oSun.OnSunSelected -= SunSelected;
        m_oSun.OnSunDeselected -= SunDeselected;
        m_oSun.OnStopSunCanRotate -= DiscardRay;
        InputSystem.InputDispatcher.DeregisterTo(LantaRa.InputSystem.eInputState.GODSTATE, LantaRa.InputSystem.eInputType.DOWN, LantaRa.InputSystem.eInputCommand.DOWN, ScreenSelection);
        InputSystem.InputDispatcher.DeregisterTo(LantaRa.InputSystem.eInputState.GODSTATE, LantaRa.InputSystem.eInputType.UP, LantaRa.InputSystem.eInputCommand.UP, ScreenDeselection);
        InputSystem.OnStateChanged -= Reset;
        InputSystem.OnInputDeactivate -= Reset;
    }

    /// <summary>
    /// Initializes the position of the ray.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        // Detached so that the sun's movement does not carry the ray; UpdateRayPosition places it
        // in world space instead.
        transform.parent = null;
        transform.localScale = Vector3.one;

        // The first hit and one per bounce; IsObjectHitBySun and ClearHitObjectList scan them all.
        m_aoObjectHitBySun = new GameObject[mk_iMaxRays + 1];

        m_oGraphicRayRenderer = m_oRayGraphic.GetComponent<Renderer>();
        // Must run before any UpdateRayVisual call, because that method indexes the pool.
        CreateGraphicRays();

        // Places the ray once at startup, even though placement only repeats while the ray is
        // active.
        UpdateRayPosition();
    }

    /// <summary>
    /// Updates the position of the ray at the selected object position.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        // An inactive ray does no raycasts; DiscardRay already hid its visuals.
        if (m_bActive)
        {
            UpdateRayPosition();

            if (m_bRayVisible)
            {
                UpdateRayVisual();
            }
            else
            {
                HideRayVisual();
            }
        }
    }
    #endregion

    #region Methods
    public bool IsObjectHitBySun(GameObject oObject)
    {
        for (int i = 0; i < m_aoObjectHitBySun.Length; ++i)
        {
            // Unused entries are null, so passing null returns true whenever fewer than
            // mk_iMaxRays + 1 objects are recorded.
            if (m_aoObjectHitBySun[i] == oObject) return true;
        }
        return false;
    }

    #region SunCollisions

    #endregion

    public void ShootRayOnTarget()
    {
        // A target press also counts as sun selected, so the check at the end of UpdateRayVisual
        // keeps the beam shown.
        m_bActive = true;
        m_bSunSelected = true;
        // Clearing the last position keeps the move sound from firing on this first placement.
        m_vLastRayPosition = Vector3.zero;

        UpdateRayPosition();

        // The still sound plays here only if the first placement has a clear line of sight;
        // ScreenSelection plays it without that check.
        if (m_bRayVisible)
        {
            UpdateRayVisual();
            AudioManager.Play3DSound(m_sRayStill, transform);
        }
        else
        {
            HideRayVisual();
        }
    }

    public void StopShootOnTarget()
    {
        // DiscardRay already clears m_bActive; the outer check just skips a second stop.
        if (m_bActive)
        {
            DiscardRay();
            m_bActive = false;
            m_bSunSelected = false;
        }
    }

    private void ScreenSelection(Vector3 v3Point, int iID)
    {
        // Starts the ray only if it is idle, the sun is not being dragged and rotate mode is on.
        // Placement and drawing wait for the next Update.
        if (!m_bActive)
        {
            bool bIsJoystick = InputSystem.GetCurrentInputControllerProcessed() == eInputController.JOYSTICK;

            if (iID == m_kiValidButton || bIsJoystick)
            {
                if (m_oSun.MySelectionID == -1)
                {
                    if ( m_oSun.SunCanRotate)
                    {
                        m_bActive = true;
                        m_bIsMouse = true;

                        AudioManager.Play3DSound(m_sRayStill, transform);
                    }
                }
            }
        }
    }

    private void ScreenDeselection(Vector3 v3Point, int iID)
    {
        // Any accepted release discards the ray, however it was started.
        if (m_bActive)
        {
            bool bIsJoystick = InputSystem.GetCurrentInputControllerProcessed() == eInputController.JOYSTICK;

            if (iID == m_kiValidButton || bIsJoystick)
            {
                Reset();
            }
        }
    }

    /// <summary>
    /// Shared handler for releases, input state changes and input deactivation.
    /// </summary>
    private void Reset()
    {
        DiscardRay();
    }

    //I need ONE renderer per object so I can set different bounds
    private void CreateGraphicRays()
    {
        // One segment per possible bounce. Clones start hidden under the ray, and SetRayPiece
        // detaches them when they are used.
        m_aoGraphicRays = new GameObject[mk_iMaxRays];

        for (int i = 0; i < mk_iMaxRays; i++)
        {
            m_aoGraphicRays[i] = Instantiate(m_oRayGraphic);
            m_aoGraphicRays[i].transform.parent = transform;
            m_aoGraphicRays[i].SetActive(false);
        }

        // The template is hidden until UpdateRayVisual first draws it.
        m_oRayGraphic.SetActive(false);
    }

    private void SunSelected()
    {
        // Starting a drag discards the beam; the flag check makes repeated notifications harmless.
        if (!m_bSunSelected)
        {
            DiscardRay();
            m_bSunSelected = true;
        }
    }

    private void SunDeselected()
    {
        if (m_bSunSelected)
        {
            // The flag is cleared before discarding, so the visual check no longer keeps the beam.
            m_bSunSelected = false;
            DiscardRay();
        }
    }

    /// <summary>
    /// Discards the ray.
    /// </summary>
    public void DiscardRay()
    {
        // Does nothing when already inactive, so callers need not check first.
        if (m_bActive)
        {
            m_bActive = false;
            HideRayVisual();
            ClearHitObjectList();
            AudioManager.Stop3DSound(m_sRayStill, transform);

            // Each sound is stopped only if its flag shows it was started.
            if (m_bMovingSoundPlaying)
            {
                AudioManager.Stop3DSound(m_sRayMoveStart, transform);
                m_bMovingSoundPlaying = false;
            }
            if (m_bMovingLoopPlaying)
            {
                AudioManager.Stop3DSound(m_sRayMoveLoop, transform);
                m_bMovingLoopPlaying = false;
            }
        }
    }

    /// <summary>
    /// Updates the position of the ray at the passed object position.
    /// </summary>
    private void UpdateRayPosition()
    {
        // The reference point's screen position is cast onto the ray plane, and the ray sits there
        // with the reference's rotation.
        Vector3 v3ScreenPos = Camera.main.WorldToScreenPoint(m_oSunRayReferencePoint.position);
        Vector3 v3Pos = GetPointOnRayPlane(v3ScreenPos);

        transform.position = v3Pos;
        transform.rotation = m_oSunRayReferencePoint.rotation;

        // Line-of-sight test from the plane point back toward the reference. If the nearest hit
        // within 500 units is anything other than the reference or the sun, the beam is hidden
        // this frame; no hit at all counts as visible.
        Vector3 v3Direction = (m_oSunRayReferencePoint.position - v3Pos);
        v3Direction.Normalize();

        RaycastHit[] aoHits = Physics.RaycastAll(v3Pos, v3Direction, 500f, m_lmRayCollisionLayerMask);
        m_bRayVisible = true;
        if (aoHits.Length > 0)
        {
            int iNearestIndex = 0;
            for (int i = 1; i < aoHits.Length; i++)
            {
                if (aoHits[iNearestIndex].distance > aoHits[i].distance)
                {
                    iNearestIndex = i;
                }
            }
            if (aoHits[iNearestIndex].collider.gameObject != m_oSunRayReferencePoint.gameObject && aoHits[iNearestIndex].collider.gameObject != m_oSun.gameObject)
            {
                m_bRayVisible = false;
            }
            else
            {
                m_bRayVisible = true;
            }
        }

        // Runs before m_vLastRayPosition is updated, so it compares against last frame's position.
        CheckMoveSound(v3Pos);

        m_vLastRayPosition = v3Pos;
    }

    Vector3 GetPointOnRayPlane(Vector3 vPosition)
    {
        Misc.RayAndDistance oInitialRay = Misc.GetRayToPlane(m_oRayPositionPlane, vPosition);
        // Returned when GetRayToPlane gives null: every component is float.MinValue.
        Vector3 vPos = Vector3.one * float.MinValue;
        if (oInitialRay != null)
        {
            vPos = (oInitialRay.m_oRay.GetPoint(oInitialRay.m_fRayDistance));
        }

        return vPos;
    }

    public void ChangeRayPlaneZ(float fNewZ)
    {
        // Rebuilds the placement plane at the given world Z; the change takes effect at the next
        // UpdateRayPosition.
        m_oRayPositionPlane = new Plane(Vector3.back, new Vector3(0.0f, 0.0f, fNewZ));
    }

    private void CheckMoveSound(Vector3 vPos)
    {
        // Movement means any change from a known last position. The first moving frame plays the
        // start sound and zeroes the timer; later moving frames add deltaTime until it exceeds
        // m_fTimeBeforeStartMoveLoop, and then the loop starts. With 0.5 s at 60 fps that takes
        // about 30 frames. A frame without movement stops both sounds.
        if (m_vLastRayPosition != vPos && m_vLastRayPosition != Vector3.zero)
        {
            if (!m_bMovingSoundPlaying)
            {
                AudioManager.Play3DSound(m_sRayMoveStart, transform);
                m_fMoveTimeElapsed = 0f;
                m_bMovingSoundPlaying = true;
                m_bMovingLoopPlaying = false;
            }
            else if (!m_bMovingLoopPlaying)
            {
                m_fMoveTimeElapsed += Time.deltaTime;
                if (m_fMoveTimeElapsed > m_fTimeBeforeStartMoveLoop)
                {
                    AudioManager.Play3DSound(m_sRayMoveLoop, transform);
                    m_bMovingLoopPlaying = true;
                }
            }
        }
        else
        {
            if (m_bMovingSoundPlaying)
            {
                AudioManager.Stop3DSound(m_sRayMoveStart, transform);
                m_bMovingSoundPlaying = false;
            }
            if (m_bMovingLoopPlaying)
            {
                AudioManager.Stop3DSound(m_sRayMoveLoop, transform);
                m_bMovingLoopPlaying = false;
            }
        }
    }

    private void HideRayVisual()
    {
        // Hides the first segment and every pool segment; particles are stopped only if their
        // flags show them running.
        m_oRayGraphic.SetActive(false);
        HideRayPiecesAfterFirst();

        if (m_bRayBaseActive)
        {
            m_bRayBaseActive = false;
            m_oBaseRayParticle.Stop();
            m_oBaseRayParticle.gameObject.SetActive(false);
        }
        if (m_bRayEndActive)
        {
            m_bRayEndActive = false;
            m_oEndRayParticle.Stop();
            // The end particle is also cleared, so no leftover particles remain at the old end
            // point.
            m_oEndRayParticle.Clear();
            m_oEndRayParticle.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Index of the smallest distance, with ties keeping the earlier entry; callers only pass
    /// non-empty arrays.
    /// </summary>
    int GetNearestHitIndex(RaycastHit[] hits)
    {
        int iNearestIndex = 0;
        for (int i = 1; i < hits.Length; i++)
        {
            if (hits[iNearestIndex].distance > hits[i].distance)
            {
                iNearestIndex = i;
            }
        }

        return iNearestIndex;
    }

    void ClearHitObjectList()
    {
        // Nulls every slot as well as resetting the count, because IsObjectHitBySun scans the
        // whole array.
        for (int i = 0; i < m_aoObjectHitBySun.Length; ++i)
        {
            m_aoObjectHitBySun[i] = null;
        }

        m_iHitBySunCount = 0;
    }

    private void UpdateUVYPan(Renderer oRenderer)
    {
        Vector2 v2CurrentOffset = oRenderer.material.mainTextureOffset;
        // Adds speed times frame time on each call, so the texture scrolls along the beam. Reading
        // Renderer.material gives each renderer its own material instance.
        v2CurrentOffset.y = v2CurrentOffset.y + m_fUVSpeedOnY * Time.deltaTime;
        oRenderer.material.mainTextureOffset = v2CurrentOffset;
    }

    private void SetRayPiece(Transform oRayTransform, Renderer oRayRenderer, Vector3 vPosition, Quaternion qRotation, float fDistance)
    {
        oRayTransform.gameObject.SetActive(true);
        // Pool pieces are detached and placed in world space at the segment start.
        oRayTransform.parent = null;
        oRayTransform.position = vPosition;
        oRayTransform.rotation = qRotation;
        // The Y scale equals the segment length, and tiling is m_fUVStretchOnY divided by that
        // length: stretch 1 and length 20 give 0.05.
        oRayTransform.localScale = new Vector3(m_fRayWidth, fDistance, 1f);
        oRayRenderer.material.mainTextureScale = new Vector2(1f, m_fUVStretchOnY / fDistance);
        UpdateUVYPan(oRayRenderer);
    }

    private void ShowRayBase()
    {
        if (!m_bRayBaseActive)
        {
            m_bRayBaseActive = true;
            m_oBaseRayParticle.gameObject.SetActive(true);
            m_oBaseRayParticle.Play();
        }
    }

    private void ShowRayEnd(Vector3 vPosition)
    {
        if (!m_bRayEndActive)
        {
            m_bRayEndActive = true;
            // Toggling active with playOnAwake restarts the effect when it first shows; later
            // calls only move it.
            m_oEndRayParticle.gameObject.SetActive(false);
            m_oEndRayParticle.playOnAwake = true;
            m_oEndRayParticle.gameObject.SetActive(true);
        }
        m_oEndRayParticle.transform.position = vPosition;
    }

    private void HideRayPiecesAfterFirst()
    {
        // Hides every pool segment; the first segment is m_oRayGraphic and is handled separately.
        for (int i = 0; i < m_aoGraphicRays.Length; i++)
        {
            m_aoGraphicRays[i].SetActive(false);
        }
    }

    private void ComputeSunReactiveColliders()
    {
        // Re-enables the colliders of this frame's hit objects, restoring reflection surfaces
        // disabled during bouncing so the next frame's casts can hit them. Objects with reactive
        // elements keep their collider state unless every element allows the change.
        for (int i = 0; i < m_aoObjectHitBySun.Length; i++)
        {
            if (m_aoObjectHitBySun[i] != null)
            {
                SunReactiveElement[] aoReactiveElement = m_aoObjectHitBySun[i].GetComponents<SunReactiveElement>();

                if (aoReactiveElement == null || aoReactiveElement.Length == 0 || CanManipulateColliderCheck(aoReactiveElement))
                {
                    m_aoObjectHitBySun[i].GetComponent<Collider>().enabled = true;
                }
            }
        }
    }

    private bool CanManipulateColliderCheck(SunReactiveElement[] oReactiveElement)
    {
        // Every element must agree; an empty array passes.
        for (int i = 0; i < oReactiveElement.Length; i++)
        {
            if (!oReactiveElement[i].CanManipulateCollider())
            {
                return false;
            }
        }

        return true;
    }

    private void HitSunReactiveElement(RaycastHit oHit)
    {
        // Every SunReactiveElement on the hit object receives the hit point, once for each frame
        // the beam ends there.
        SunReactiveElement[] aoReactiveElement = oHit.collider.gameObject.GetComponents<SunReactiveElement>();

        if (aoReactiveElement != null && aoReactiveElement.Length > 0)
        {
            for (int i = 0; i < aoReactiveElement.Length; i++)
            {
                aoReactiveElement[i].HitBySun(oHit.point);
            }
        }
    }

    /// <summary>
    /// Updates the position of the ray to the desired target.
    /// </summary>
    private void UpdateRayVisual()
    {
        // The hit list is rebuilt from scratch each frame.
        ClearHitObjectList();
        // The beam travels along the ray's negative up axis.
        RaycastHit[] aoHits = Physics.RaycastAll(transform.position, -transform.up, mk_fMaxRayDistance, m_lmRayCollisionLayerMask);
        if (m_bDebug)
        {
            Debug.DrawRay(transform.position, -transform.up * mk_fMaxRayDistance, Color.cyan);
        }

        if (aoHits.Length > 0)
        {
            int iNearestIndex = GetNearestHitIndex(aoHits);
            // The first segment runs from the ray origin to the nearest hit; pool segments are
            // hidden and shown again only as bounces use them.
            SetRayPiece(m_oRayGraphic.transform, m_oGraphicRayRenderer, transform.position, transform.rotation, aoHits[iNearestIndex].distance); 
            HideRayPiecesAfterFirst();
            // Slot 0 holds the first hit.
            m_aoObjectHitBySun[m_iHitBySunCount++] = aoHits[iNearestIndex].collider.gameObject;
            ShowRayBase();
            SunReflectionSurface oSurfaceReflection = aoHits[iNearestIndex].collider.gameObject.GetComponent<SunReflectionSurface>();
            if (oSurfaceReflection != null)
            {
                // Disabled so that the bounce cast starting at this surface's hit point does not
                // hit the surface again; ComputeSunReactiveColliders re-enables it at the end.
                aoHits[iNearestIndex].collider.enabled = false;
                int iRayCount = 0;
                Vector3 v3Origin = aoHits[iNearestIndex].point;
                aoHits = Physics.RaycastAll(v3Origin, -oSurfaceReflection.Reflection.up, mk_fMaxRayDistance, m_lmRayCollisionLayerMask);
                oSurfaceReflection.ShowReflectionEffect();
                if (m_bDebug)
                {
                    Debug.DrawRay(v3Origin, -oSurfaceReflection.Reflection.up * mk_fMaxRayDistance, Color.cyan);
                }
                // Each pass draws one pool segment from the current origin to its nearest hit. The
                // loop ends when a cast finds nothing, a non-reflective object ends the beam, or
                // mk_iMaxRays segments are used. Example: sun to mirror A, A to mirror B, B to a
                // wall gives the first segment plus pool segments 0 and 1, hit list [A, B, wall],
                // and the end particle at the wall.
                while (aoHits != null && aoHits.Length > 0 && iRayCount < mk_iMaxRays)
                {
                    iNearestIndex = GetNearestHitIndex(aoHits);
                    // Each segment takes the rotation of the surface it leaves from, so it points
                    // along that surface's negative up axis.
                    SetRayPiece(m_aoGraphicRays[iRayCount].transform, m_aoGraphicRays[iRayCount].GetComponent<Renderer>(), v3Origin, oSurfaceReflection.Reflection.rotation, aoHits[iNearestIndex].distance);
                    m_aoObjectHitBySun[m_iHitBySunCount++] = aoHits[iNearestIndex].collider.gameObject;
                    oSurfaceReflection = aoHits[iNearestIndex].collider.gameObject.GetComponent<SunReflectionSurface>();

                    if (oSurfaceReflection != null)
                    {
                        aoHits[iNearestIndex].collider.enabled = false;
                        oSurfaceReflection.ShowReflectionEffect();
                        v3Origin = aoHits[iNearestIndex].point;
                        aoHits = Physics.RaycastAll(v3Origin, -oSurfaceReflection.Reflection.up, mk_fMaxRayDistance, m_lmRayCollisionLayerMask);
                    }
                    else
                    {
                        HitSunReactiveElement(aoHits[iNearestIndex]);
                        ShowRayEnd(aoHits[iNearestIndex].point);
                        // Null ends the loop after the end point has been handled.
                        aoHits = null;
                    }

                    iRayCount++;
                }
            }
            else
            {
                // Without a reflection, the first hit ends the beam.
                HitSunReactiveElement(aoHits[iNearestIndex]);
                ShowRayEnd(aoHits[iNearestIndex].point);
                HideRayPiecesAfterFirst();
            }

            // Runs in both the reflective and non-reflective cases, after all of this frame's
            // casts are done.
            ComputeSunReactiveColliders();
        }
        else
        {
            // Nothing was hit, so a full-length beam is drawn and the end particle goes at its
            // tip.
            HideRayPiecesAfterFirst();
            SetRayPiece(m_oRayGraphic.transform, m_oGraphicRayRenderer, transform.position, transform.rotation, mk_fMaxRayDistance);
            ShowRayBase();
            ShowRayEnd(m_oRayGraphic.transform.position + (-transform.up * mk_fMaxRayDistance));
        }

        // The visuals stay only if the ray is active and was started by a screen press or the sun
        // counts as selected.
        bool bMouseDeselect = !m_bIsMouse && !m_bSunSelected;

        if (!m_bActive || bMouseDeselect)
        {
            HideRayVisual();
        }

    }
    #endregion

}
