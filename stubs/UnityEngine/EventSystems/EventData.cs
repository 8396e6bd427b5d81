// Stand-in for UnityEngine.EventSystems event data (AbstractEventData, BaseEventData, PointerEventData): what a
// pointer or selection event carries. Not Unity's code; written from the callers.
namespace UnityEngine.EventSystems
{
    public abstract partial class AbstractEventData
    {
    }

    public partial class BaseEventData : AbstractEventData
    {
        #region Variables
        private readonly EventSystem m_oEventSystem;
        #endregion

        #region Methods
        public BaseEventData(EventSystem eventSystem)
        {
            m_oEventSystem = eventSystem;
        }

        /// <summary>
        /// The input module of the event system the data belongs to.
        /// </summary>
        public BaseInputModule currentInputModule
        {
            get { return m_oEventSystem != null ? m_oEventSystem.currentInputModule : null; }
        }
        #endregion
    }

    /// <summary>
    /// One pointer (mouse button or touch) as an input module keeps it between frames.
    /// </summary>
    public partial class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        #region Methods
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            button = InputButton.Left;
        }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public int clickCount { get; set; }

        /// <summary>
        /// The object the pointer is over (its enter was sent last).
        /// </summary>
        public GameObject pointerEnter { get; set; }

        /// <summary>
        /// The object that took the press (down), which gets the up.
        /// </summary>
        public GameObject pointerPress { get; set; }
        #endregion
    }
}
