// Stand-in for Unity's UnityEngine.Physics, Collider, BoxCollider, SphereCollider, Collision, ContactPoint and RaycastHit: rays and overlaps test the colliders' axis-aligned bounds; a body that is not kinematic falls until it touches a solid collider, nothing else is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Collider : Component
    {
        [SerializeField] private bool m_bEnabled = true;
        [SerializeField] private bool m_bIsTrigger;

        public bool enabled { get { return m_bEnabled; } set { m_bEnabled = value; } }
        public bool isTrigger { get { return m_bIsTrigger; } set { m_bIsTrigger = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        /// <summary>World axis-aligned box around the collider.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>World box around a local box (its eight corners through the transform).</summary>
        protected Bounds LocalBoxToWorld(Vector3 vCenter, Vector3 vSize)
        {
            Vector3 vHalf = vSize * 0.5f;
            Bounds oBounds = new Bounds(transform.TransformPoint(vCenter - vHalf), Vector3.zero);
            for (int i = 1; i < 8; ++i)
            {
                Vector3 vCorner = new Vector3((i & 1) != 0 ? vHalf.x : -vHalf.x, (i & 2) != 0 ? vHalf.y : -vHalf.y, (i & 4) != 0 ? vHalf.z : -vHalf.z);
                oBounds.Encapsulate(transform.TransformPoint(vCenter + vCorner));
            }
            return oBounds;
        }

        internal bool IsLive { get { return this != null && m_bEnabled && gameObject.activeInHierarchy; } }
    }

    public partial class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_vCenter = Vector3.zero;
        [SerializeField] private Vector3 m_vSize = Vector3.one;

        public Vector3 center { get { return m_vCenter; } set { m_vCenter = value; } }
        public Vector3 size { get { return m_vSize; } set { m_vSize = value; } }
        public override Bounds bounds { get { return LocalBoxToWorld(m_vCenter, m_vSize); } }
    }

    public partial class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_vCenter = Vector3.zero;
        [SerializeField] private float m_fRadius = 0.5f;

        public Vector3 center { get { return m_vCenter; } set { m_vCenter = value; } }
        public float radius { get { return m_fRadius; } set { m_fRadius = value; } }
        /// <summary>
        /// The bounds are a cube of side twice the radius carried through the transform. Rotation
        /// widens the box and unequal scale stretches it per axis, whereas Unity keeps a sphere
        /// scaled by the largest axis of the scale.
        /// </summary>
        public override Bounds bounds { get { return LocalBoxToWorld(m_vCenter, Vector3.one * (m_fRadius * 2f)); } }
    }

    public partial struct ContactPoint
    {
        private Vector3 m_vPoint;

        internal ContactPoint(Vector3 vPoint) { m_vPoint = vPoint; }

        public Vector3 point { get { return m_vPoint; } }
    }

    public partial class Collision
    {
        private readonly Collider m_oCollider;
        private readonly ContactPoint[] m_aoContacts;
        private readonly Vector3 m_vRelativeVelocity;

        internal Collision(Collider oOther, Vector3 vContact, Vector3 vRelativeVelocity)
        {
            m_oCollider = oOther;
            m_aoContacts = new ContactPoint[] { new ContactPoint(vContact) };
            m_vRelativeVelocity = vRelativeVelocity;
        }

        /// <summary>The other collider.</summary>
        public Collider collider { get { return m_oCollider; } }
        public ContactPoint[] contacts { get { return m_aoContacts; } }
        public Vector3 relativeVelocity { get { return m_vRelativeVelocity; } }
    }

    public partial struct RaycastHit
    {
        private Collider m_oCollider;
        private Vector3 m_vPoint;
        private float m_fDistance;

        internal RaycastHit(Collider oCollider, Vector3 vPoint, float fDistance)
        {
            m_oCollider = oCollider;
            m_vPoint = vPoint;
            m_fDistance = fDistance;
        }

        public Collider collider { get { return m_oCollider; } }
        public Vector3 point { get { return m_vPoint; } set { m_vPoint = value; } }
        public float distance { get { return m_fDistance; } set { m_fDistance = value; } }
    }

    public partial class Physics
    {
        #region Fields
        public const int DefaultRaycastLayers = ~(1 << 2);
        private static readonly Vector3 mk_vGravity = new Vector3(0f, -9.81f, 0f);

        /// <summary>Pairs of colliders that overlapped at the last step, by their instance ids.</summary>
        private static Dictionary<long, Collider[]> s_oOverlaps = new Dictionary<long, Collider[]>();
        #endregion

        #region Raycasts
        /// <summary>
        /// Every live collider on the mask's layers that the ray enters within maxDistance, nearest first.
        /// A ray that starts inside a collider does not hit it, as in the engine.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layermask = DefaultRaycastLayers)
        {
            Ray oRay = new Ray(origin, direction);
            List<RaycastHit> aoHits = new List<RaycastHit>();
            foreach (Collider oCollider in LiveColliders())
            {
                float fDistance;
                if ((layermask & (1 << oCollider.gameObject.layer)) != 0 && oCollider.bounds.IntersectRay(oRay, out fDistance) &&
                    fDistance >= 0f && fDistance <= maxDistance)
                {
                    aoHits.Add(new RaycastHit(oCollider, oRay.GetPoint(fDistance), fDistance));
                }
            }
            // Nearest first is this stub's order; Unity's RaycastAll gives its hits in no set
            // order.
            aoHits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return aoHits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] aoHits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = aoHits.Length > 0 ? aoHits[0] : new RaycastHit();
            return aoHits.Length > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(origin, direction, maxDistance, layerMask).Length > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, maxDistance, layerMask);
        }
        #endregion

        #region Step
        /// <summary>
        /// Called by the host after FixedUpdate: lets the bodies fall (Fall), then sends OnTriggerEnter/Stay/Exit (either collider a trigger) or
        /// OnCollisionEnter/Stay/Exit to both objects of every pair of live colliders whose bounds begin, go on or
        /// stop overlapping. A pair that ends because a collider was disabled, deactivated or destroyed gets no Exit,
        /// as in the engine.
        /// </summary>
        internal static void Step()
        {
            List<Collider> aoColliders = LiveColliders();
            Fall(aoColliders);
            Dictionary<long, Collider[]> oOverlaps = new Dictionary<long, Collider[]>();
            List<KeyValuePair<string, Collider[]>> aoEvents = new List<KeyValuePair<string, Collider[]>>();
            for (int i = 0; i < aoColliders.Count; ++i)
            {
                for (int j = i + 1; j < aoColliders.Count; ++j)
                {
                    Collider oA = aoColliders[i];
                    Collider oB = aoColliders[j];
                    // Any overlapping pair gets messages here, even two colliders with no
                    // rigidbody. Unity sends collision and trigger messages only where a rigidbody
                    // is involved, and for collisions only where one of them is not kinematic.
                    if (oA.gameObject == oB.gameObject || !oA.bounds.Intersects(oB.bounds))
                    {
                        continue;
                    }
                    Rigidbody oBodyA = oA.attachedRigidbody;
                    if (oBodyA != null && oBodyA == oB.attachedRigidbody)
                    {
                        continue;
                    }
                    long lKey = PairKey(oA, oB);
                    Collider[] aoPair = new Collider[] { oA, oB };
                    oOverlaps[lKey] = aoPair;
                    aoEvents.Add(new KeyValuePair<string, Collider[]>(s_oOverlaps.ContainsKey(lKey) ? "Stay" : "Enter", aoPair));
                }
            }
            foreach (KeyValuePair<long, Collider[]> oOld in s_oOverlaps)
            {
                if (!oOverlaps.ContainsKey(oOld.Key) && oOld.Value[0].IsLive && oOld.Value[1].IsLive)
                {
                    aoEvents.Add(new KeyValuePair<string, Collider[]>("Exit", oOld.Value));
                }
            }
            s_oOverlaps = oOverlaps;
            foreach (Rigidbody oBody in Object.FindObjectsOfType<Rigidbody>())
            {
                oBody.m_bAwake = false;
            }
            foreach (KeyValuePair<string, Collider[]> oEvent in aoEvents)
            {
                Send(oEvent.Key, oEvent.Value[0], oEvent.Value[1]);
                Send(oEvent.Key, oEvent.Value[1], oEvent.Value[0]);
            }
        }

        /// <summary>
        /// A body that is not kinematic and has a solid (not trigger) collider falls while its solid
        /// colliders touch no other solid collider: gravity adds to its velocity, which moves it. Once it touches one, its
        /// fall stops (its downward velocity is dropped).
        /// </summary>
        private static void Fall(List<Collider> aoColliders)
        {
            foreach (Rigidbody oBody in Object.FindObjectsOfType<Rigidbody>())
            {
                if (oBody.isKinematic)
                {
                    continue;
                }
                bool bSolid = false;
                bool bResting = false;
                foreach (Collider oOwn in aoColliders)
                {
                    if (oOwn.isTrigger || oOwn.attachedRigidbody != oBody)
                    {
                        continue;
                    }
                    bSolid = true;
                    foreach (Collider oOther in aoColliders)
                    {
                        bResting |= !oOther.isTrigger && oOther.attachedRigidbody != oBody && oOwn.bounds.Intersects(oOther.bounds);
                    }
                }
                Vector3 vVelocity = oBody.velocity;
                if (bSolid && bResting && vVelocity.y < 0f)
                {
                    oBody.velocity = new Vector3(vVelocity.x, 0f, vVelocity.z);
                }
                else if (bSolid && !bResting)
                {
                    // Unlike Unity, drag and the frozen axes of the constraints are not applied to
                    // this fall, and the move sets the transform straight away.
                    oBody.velocity = vVelocity + mk_vGravity * Time.fixedDeltaTime;
                    oBody.position += oBody.velocity * Time.fixedDeltaTime;
                }
            }
        }

        /// <summary>Sends one side's message to the collider's object and to its rigidbody's object if that is another.</summary>
        private static void Send(string sPhase, Collider oSelf, Collider oOther)
        {
            if (oSelf == null || oOther == null)
            {
                return;
            }
            Rigidbody oBody = oSelf.attachedRigidbody;
            Rigidbody oOtherBody = oOther.attachedRigidbody;
            object oArgument;
            string sMessage;
            if (oSelf.isTrigger || oOther.isTrigger)
            {
                sMessage = "OnTrigger" + sPhase;
                oArgument = oOther;
            }
            else
            {
                sMessage = "OnCollision" + sPhase;
                Bounds oMine = oSelf.bounds;
                Bounds oTheirs = oOther.bounds;
                // There is a single contact, the centre of the two boxes' overlap; Unity reports
                // points on the actual surfaces, possibly several.
                Vector3 vContact = (Vector3.Max(oMine.min, oTheirs.min) + Vector3.Min(oMine.max, oTheirs.max)) * 0.5f;
                Vector3 vMyVelocity = oBody != null ? oBody.velocity : Vector3.zero;
                Vector3 vOtherVelocity = oOtherBody != null ? oOtherBody.velocity : Vector3.zero;
                oArgument = new Collision(oOther, vContact, vMyVelocity - vOtherVelocity);
            }
            oSelf.gameObject.SendMessage(sMessage, oArgument);
            if (oBody != null && oBody.gameObject != oSelf.gameObject)
            {
                oBody.gameObject.SendMessage(sMessage, oArgument);
            }
        }

        private static long PairKey(Collider oA, Collider oB)
        {
            long lA = oA.GetInstanceID();
            long lB = oB.GetInstanceID();
            return lA < lB ? (lA << 32) | (uint)lB : (lB << 32) | (uint)lA;
        }

        private static List<Collider> LiveColliders()
        {
            List<Collider> aoLive = new List<Collider>();
            foreach (Collider oCollider in Object.FindObjectsOfType<Collider>())
            {
                if (oCollider.enabled)
                {
                    aoLive.Add(oCollider);
                }
            }
            return aoLive;
        }

        internal static void Reset()
        {
            s_oOverlaps = new Dictionary<long, Collider[]>();
        }
        #endregion
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    /// <summary>Keeps its values; forces change the velocity; only a fall (Physics.Fall) moves the body.</summary>
    public partial class Rigidbody : Component
    {
        #region Fields
        private const float mk_fSleepSqrSpeed = 0.005f;

        [SerializeField] private float m_fMass = 1f;
        [SerializeField] private float m_fDrag;
        [SerializeField] private bool m_bIsKinematic;
        [SerializeField] private RigidbodyConstraints m_eConstraints;
        private Vector3 m_vVelocity;
        private Vector3 m_vAngularVelocity;
        internal bool m_bAwake;
        #endregion

        public float mass { get { return m_fMass; } set { m_fMass = value; } }
        public float drag { get { return m_fDrag; } set { m_fDrag = value; } }
        public bool isKinematic { get { return m_bIsKinematic; } set { m_bIsKinematic = value; } }
        public RigidbodyConstraints constraints { get { return m_eConstraints; } set { m_eConstraints = value; } }
        public Vector3 velocity { get { return m_vVelocity; } set { m_vVelocity = value; } }
        public Vector3 angularVelocity { get { return m_vAngularVelocity; } set { m_vAngularVelocity = value; } }
        /// <summary>
        /// Setting this moves the transform at once; in Unity the body moves and the transform
        /// follows at the next physics step.
        /// </summary>
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        /// <summary>Asleep when still, unless woken since the last physics step.</summary>
        public bool IsSleeping()
        {
            return !m_bAwake && m_vVelocity.sqrMagnitude < mk_fSleepSqrSpeed && m_vAngularVelocity.sqrMagnitude < mk_fSleepSqrSpeed;
        }

        public void WakeUp() { m_bAwake = true; }

        /// <summary>A continuous force in local axes over one physics step.</summary>
        public void AddRelativeForce(Vector3 force)
        {
            if (!m_bIsKinematic)
            {
                // The velocity changes at the call; Unity gathers the force and applies it in the
                // next physics step, so there the velocity reads unchanged until then. For
                // example, a force of 10 on mass 2 with fixedDeltaTime 0.02 adds 0.1 to the speed
                // here immediately.
                m_vVelocity += transform.rotation * force / m_fMass * Time.fixedDeltaTime;
                m_bAwake = true;
            }
        }
    }
}
