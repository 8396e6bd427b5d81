/*
 * Keeps a registry of grabbable colliders and, once a second, copies into a working list the ones
 * whose transforms lie within 6 units of a reference transform. Both queries use only that list,
 * so objects that move in or out are seen up to a second late. The refresh runs as a coroutine
 * that starts in Start, stops on disable and restarts on enable. Colliders register and unregister
 * through AddGrabbable and RemoveGrabbable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GrabbableManager : MonoBehaviour
{
    /// <summary>
    /// Inclusive range in world units: a transform 6.0 away is kept, one 6.1 away is dropped.
    /// </summary>
    private const float mk_fMinDistanceForValidate = 6.0f;
    
    /// <summary>
    /// Index-aligned with m_aoGrabsTransforms; both lists are always added to and removed from at
    /// the same index.
    /// </summary>
    private List<Collider> m_aoGrabbable = new List<Collider>();
    private List<Transform> m_aoGrabsTransforms = new List<Transform>();
    /// <summary>
    /// Working subset rebuilt by UpdateColliderList; it is empty until the first refresh.
    /// </summary>
    private List<Collider> m_aoGrabbableColliders = new List<Collider>();
    [SerializeField]
    private Transform m_oTrampTransform = null;

    private bool m_bActive = false;
    private bool m_bStarted = false;

    #region INIT
    void Start()
    {
        m_bStarted = true;
        StartCoroutine(UpdateColliderList());
    }
    #endregion

    #region PROGRAM_FLOW

    #region ENABLE_DISABLE
    protected void OnEnable()
    {
        m_bActive = true;
        // Start runs once, so a reactivation restarts the refresh that the deactivation stopped.
        if (m_bStarted)
        {
            StartCoroutine(UpdateColliderList());
        }
    }

    protected void OnDisable()
    {
        m_bActive = false;
        StopAllCoroutines();
    }
    #endregion
    #endregion

    #region COLLIDERS
    /// <summary>
    /// Adding a collider that is already registered does nothing, so the two parallel lists stay
    /// aligned.
    /// </summary>
    public void AddGrabbable(Collider oCollider)
    {
        if (!m_aoGrabbable.Contains(oCollider))
        {
            m_aoGrabbable.Add(oCollider);
            m_aoGrabsTransforms.Add(oCollider.transform);
        }
    }

    /// <summary>
    /// Removing an unregistered collider does nothing; the working list keeps it until the next
    /// refresh.
    /// </summary>
    public void RemoveGrabbable(Collider oCollider)
    {
        int iIndex = m_aoGrabbable.IndexOf(oCollider);
        if (iIndex >= 0)
        {
            m_aoGrabbable.RemoveAt(iIndex);
            m_aoGrabsTransforms.RemoveAt(iIndex);
        }
    }

    /// <summary>
    /// Clears and refills the subset each second while active; distance is measured between
    /// transform positions, not collider bounds.
    /// </summary>
    IEnumerator UpdateColliderList()
    {
        while (true)
        {
            if (m_bActive)
            {
                m_aoGrabbableColliders.Clear();

                Vector3 vTrampPosition = m_oTrampTransform.position;
                for (int i = 0; i < m_aoGrabsTransforms.Count; i++)
                {
                    if (Vector3.Distance(vTrampPosition, m_aoGrabsTransforms[i].position) <= mk_fMinDistanceForValidate)
                    {
                        m_aoGrabbableColliders.Add(m_aoGrabbable[i]);
                    }
                }
            }
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Returns the first collider in list order whose bounds overlap the given bounds and that has
    /// a GFTerrain; objects without one are passed over, and null means no match.
    /// </summary>
    public GFTerrain GetCollidingGrabbable(Bounds oOtherBounds, bool bDebug = false)
    {
        GFTerrain oCollider = null;

        if (bDebug)
        {
            DrawBounds(oOtherBounds, Color.red);
        }

        for (int i = 0; i < m_aoGrabbableColliders.Count && oCollider == null; i++)
        {
            if (bDebug)
            {
                DrawBounds(m_aoGrabbableColliders[i].bounds, Color.green);
            }

            if (m_aoGrabbableColliders[i].bounds.Intersects(oOtherBounds))
            {
                oCollider = m_aoGrabbableColliders[i].gameObject.GetComponent<GFTerrain>();
            }
        }

        return oCollider;
    }

    /// <summary>
    /// Compares transform positions; a strict less-than keeps the earlier entry on ties, and an
    /// empty subset returns null.
    /// </summary>
    public GFTerrain GetNearestGrabbable(Vector3 vPosition)
    {
        float fNearest = float.MaxValue;
        GFTerrain oCollider = null;

        for (int i = 0; i < m_aoGrabbableColliders.Count; i++)
        {
            float dist = Vector3.Distance(m_aoGrabbableColliders[i].transform.position, vPosition);

            if (dist < fNearest)
            {
                oCollider = m_aoGrabbableColliders[i].gameObject.GetComponent<GFTerrain>();
                fNearest = dist;
            }
        }

        return oCollider;
    }

    /// <summary>
    /// Builds the eight corners from center plus or minus extents, maps each through this object's
    /// transform, and draws the twelve box edges with Debug.DrawLine.
    /// </summary>
    private void DrawBounds(Bounds oBounds, Color oColor)
    {
        Vector3 vCenter = oBounds.center;
        Vector3 vExtents = oBounds.extents;

        Vector3 vFrontTopLeft = new Vector3(vCenter.x - vExtents.x, vCenter.y + vExtents.y, vCenter.z - vExtents.z);
        Vector3 vFrontTopRight = new Vector3(vCenter.x + vExtents.x, vCenter.y + vExtents.y, vCenter.z - vExtents.z);
        Vector3 vFrontBottomLeft = new Vector3(vCenter.x - vExtents.x, vCenter.y - vExtents.y, vCenter.z - vExtents.z);
        Vector3 vFrontBottomRight = new Vector3(vCenter.x + vExtents.x, vCenter.y - vExtents.y, vCenter.z - vExtents.z);

        Vector3 vBackTopLeft = new Vector3(vCenter.x - vExtents.x, vCenter.y + vExtents.y, vCenter.z + vExtents.z);
        Vector3 vBackTopRight = new Vector3(vCenter.x + vExtents.x, vCenter.y + vExtents.y, vCenter.z + vExtents.z);
        Vector3 vBackBottomLeft = new Vector3(vCenter.x - vExtents.x, vCenter.y - vExtents.y, vCenter.z + vExtents.z);
        Vector3 vBackBottomRight = new Vector3(vCenter.x + vExtents.x, vCenter.y - vExtents.y, vCenter.z + vExtents.z);

        vFrontTopLeft = transform.TransformPoint(vFrontTopLeft);
        vFrontTopRight = transform.TransformPoint(vFrontTopRight);
        vFrontBottomLeft = transform.TransformPoint(vFrontBottomLeft);
        vFrontBottomRight = transform.TransformPoint(vFrontBottomRight);

        vBackTopLeft = transform.TransformPoint(vBackTopLeft);
        vBackTopRight = transform.TransformPoint(vBackTopRight);
        vBackBottomLeft = transform.TransformPoint(vBackBottomLeft);
        vBackBottomRight = transform.TransformPoint(vBackBottomRight);

        Debug.DrawLine(vFrontTopLeft, vFrontTopRight, oColor);
        Debug.DrawLine(vFrontTopRight, vFrontBottomRight, oColor);
        Debug.DrawLine(vFrontBottomRight, vFrontBottomLeft, oColor);
        Debug.DrawLine(vFrontBottomLeft, vFrontTopLeft, oColor);

        Debug.DrawLine(vBackTopLeft, vBackTopRight, oColor);
        Debug.DrawLine(vBackTopRight, vBackBottomRight, oColor);
        Debug.DrawLine(vBackBottomRight, vBackBottomLeft, oColor);
        Debug.DrawLine(vBackBottomLeft, vBackTopLeft, oColor);

        Debug.DrawLine(vFrontTopLeft, vBackTopLeft, oColor);
        Debug.DrawLine(vFrontTopRight, vBackTopRight, oColor);
        Debug.DrawLine(vFrontBottomRight, vBackBottomRight, oColor);
        Debug.DrawLine(vFrontBottomLeft, vBackBottomLeft, oColor);
    }
    #endregion
}
