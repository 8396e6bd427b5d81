// Stand-in for UnityEngine.EventSystems.UIBehaviour: the base of the UI and event-system components, with the
// engine messages as protected virtuals so subclasses override them. Not Unity's code; written from the callers.
namespace UnityEngine.EventSystems
{
    public abstract partial class UIBehaviour : MonoBehaviour
    {
        #region Messages
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// True while the component is enabled and its object active in the hierarchy.
        /// </summary>
        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
        #endregion
    }
}
