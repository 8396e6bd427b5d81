using UnityEngine;

namespace LantaRa.InputSystem
{
    /// <summary>
    /// Turns a pointer's data into commands of one input type, sent through the input dispatcher.
    /// </summary>
    public class BaseInputType : MonoBehaviour
    {
        #region Methods
        public virtual void SetInputDispatcherAndSettings(InputDispatcher oInputDispatcher, Settings oSettings)
        {
        }

        /// <summary>
        /// Reads the pointer's data and sends the commands it gives.
        /// </summary>
        public virtual void ProcessInputType(PointExtraData oPointExtraData)
        {
        }
        #endregion

        #region Properties
        public eInputType InputType
        {
            get { return eInputType.INVALID; }
        }
        #endregion
    }
}
