// Stand-in for UnityEngine.EventSystems.PhysicsRaycaster: on a camera, lets the event system's pointer find the
// nearest collider under the screen point. Not Unity's code; written from the callers.
namespace UnityEngine.EventSystems
{
    [RequireComponent(typeof(Camera))]
    public partial class PhysicsRaycaster : UIBehaviour
    {
        #region Variables
        [SerializeField]
        private LayerMask m_EventMask = -1;
        #endregion

        #region Methods
        /// <summary>
        /// The object of the nearest collider on the mask's layers along the camera's ray through the screen point;
        /// null when none is hit.
        /// </summary>
        internal GameObject Raycast(Vector2 v2Screen)
        {
            RaycastHit oHit;
            Camera oCamera = GetComponent<Camera>();
            if (oCamera != null && oCamera.enabled && Physics.Raycast(oCamera.ScreenPointToRay(v2Screen), out oHit, oCamera.farClipPlane, m_EventMask))
            {
                return oHit.collider.gameObject;
            }
            return null;
        }
        #endregion
    }
}
