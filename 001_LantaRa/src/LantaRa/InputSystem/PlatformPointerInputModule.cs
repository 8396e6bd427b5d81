using UnityEngine.EventSystems;

namespace LantaRa.InputSystem
{
    /// <summary>
    /// The event system's input module: runs the input controllers and keeps the pointers' data.
    /// </summary>
    public class PlatformPointerInputModule : PointerInputModule
    {
        #region Methods
        public override void Process()
        {
        }

        /// <summary>
        /// The controller processed last.
        /// </summary>
        public eInputController GetCurrentInputControllerProcessed()
        {
            return default(eInputController);
        }

        /// <summary>
        /// The data of pointer iID; false when the module has none.
        /// </summary>
        public bool GetPointerData(int iID, out PointerEventData oPointerEventData)
        {
            GetPointerData(iID, out oPointerEventData, false);
            return oPointerEventData != null;
        }
        #endregion

        #region Properties
        /// <summary>
        /// How many pointers the module keeps data for.
        /// </summary>
        public int PointerCount
        {
            get { return 0; }
        }

        public EventSystem PlatformEventSystem
        {
            get { return eventSystem; }
        }
        #endregion
    }
}
