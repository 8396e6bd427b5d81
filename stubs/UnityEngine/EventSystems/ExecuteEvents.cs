// Stand-in for UnityEngine.EventSystems.ExecuteEvents: sends an event to the handlers on one object. Not Unity's
// code; written from the callers.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static partial class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        #region Functors
        private static readonly EventFunction<IPointerClickHandler> s_oPointerClickHandler = delegate (IPointerClickHandler oHandler, BaseEventData oData) { oHandler.OnPointerClick((PointerEventData)oData); };
        private static readonly EventFunction<IPointerEnterHandler> s_oPointerEnterHandler = delegate (IPointerEnterHandler oHandler, BaseEventData oData) { oHandler.OnPointerEnter((PointerEventData)oData); };
        private static readonly EventFunction<IPointerExitHandler> s_oPointerExitHandler = delegate (IPointerExitHandler oHandler, BaseEventData oData) { oHandler.OnPointerExit((PointerEventData)oData); };
        private static readonly EventFunction<IPointerDownHandler> s_oPointerDownHandler = delegate (IPointerDownHandler oHandler, BaseEventData oData) { oHandler.OnPointerDown((PointerEventData)oData); };
        private static readonly EventFunction<IPointerUpHandler> s_oPointerUpHandler = delegate (IPointerUpHandler oHandler, BaseEventData oData) { oHandler.OnPointerUp((PointerEventData)oData); };
        private static readonly EventFunction<ISelectHandler> s_oSelectHandler = delegate (ISelectHandler oHandler, BaseEventData oData) { oHandler.OnSelect(oData); };
        private static readonly EventFunction<IDeselectHandler> s_oDeselectHandler = delegate (IDeselectHandler oHandler, BaseEventData oData) { oHandler.OnDeselect(oData); };
        private static readonly EventFunction<ISubmitHandler> s_oSubmitHandler = delegate (ISubmitHandler oHandler, BaseEventData oData) { oHandler.OnSubmit(oData); };
        private static readonly EventFunction<ICancelHandler> s_oCancelHandler = delegate (ICancelHandler oHandler, BaseEventData oData) { oHandler.OnCancel(oData); };

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return s_oPointerClickHandler; } }
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return s_oPointerEnterHandler; } }
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return s_oPointerExitHandler; } }
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return s_oPointerDownHandler; } }
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return s_oPointerUpHandler; } }
        public static EventFunction<ISelectHandler> selectHandler { get { return s_oSelectHandler; } }
        public static EventFunction<IDeselectHandler> deselectHandler { get { return s_oDeselectHandler; } }
        public static EventFunction<ISubmitHandler> submitHandler { get { return s_oSubmitHandler; } }
        public static EventFunction<ICancelHandler> cancelHandler { get { return s_oCancelHandler; } }
        #endregion

        #region Methods
        /// <summary>
        /// Calls the functor on every component of the target that implements T and is active (a Behaviour must be
        /// enabled), when the target exists and is active in the hierarchy. True if any handler was called.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> aoHandlers = Handlers<T>(target);
            foreach (T oHandler in aoHandlers)
            {
                functor(oHandler, eventData);
            }
            return aoHandlers.Count > 0;
        }

        /// <summary>
        /// The root, else the first parent up, with an active handler of the event; null when none.
        /// </summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform trObject = root != null ? root.transform : null; trObject != null; trObject = trObject.parent)
            {
                if (Handlers<T>(trObject.gameObject).Count > 0)
                {
                    return trObject.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Executes on the root, else on the first parent up that handles the event. The object that handled it, or null.
        /// </summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (Transform trObject = root != null ? root.transform : null; trObject != null; trObject = trObject.parent)
            {
                if (Execute(trObject.gameObject, eventData, callbackFunction))
                {
                    return trObject.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// The target's components that implement T and are active (a Behaviour must be enabled); none when the
        /// target is missing or inactive in the hierarchy.
        /// </summary>
        private static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
        {
            List<T> aoHandlers = new List<T>();
            if (target == null || !target.activeInHierarchy)
            {
                return aoHandlers;
            }
            foreach (Component oComponent in target.GetComponents<Component>())
            {
                Behaviour oBehaviour = oComponent as Behaviour;
                if (oComponent is T && (oBehaviour == null || oBehaviour.enabled))
                {
                    aoHandlers.Add((T)(object)oComponent);
                }
            }
            return aoHandlers;
        }
        #endregion
    }
}
