namespace LantaRa.InputSystem
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using System.Collections.Generic;
    using System;

    /// <summary>
    ///     This is the base class for the requesters. These will request the input from their specific source (mouse, keyboard and etc.) and it will extract the relevant information from it.
    /// </summary>
    public abstract class BaseInputController : MonoBehaviour
    {
        #region Variables
        #region Constants
        /// <summary>
        /// The offending InputType is appended to this text when logging, so it ends with a space.
        /// </summary>
        private const string m_ksInputTypeEqualsError = "BaseInputController - There are more than one InputType ";
        #endregion
        #region SerializeFields
        /// <summary>
        /// Each entry should have a distinct InputType; duplicates are only logged by
        /// CheckInputTypes in Awake and are still processed.
        /// </summary>
        [SerializeField]
        private BaseInputType[] m_aoInputTypes;
        #endregion
        #region Privates
        private PlatformPointerInputModule m_oPlatformPointerInputModule;
        #endregion
        #region Protecteds
        /// <summary>
        /// One entry per pointer or input slot; indices passed to ProcessInputTypes and
        /// GetPointExtraData index into this array, so it must be created before they are called.
        /// </summary>
        protected PointExtraData[] m_aoPointExtraData;
        #endregion
        #endregion

        #region Methods
        #region Unitys
        /// <summary>
        /// This is the virtual awake method. It will check if no InputType has been given more than once.
        /// </summary>
        protected virtual void Awake()
        {
            // Derived classes overriding Awake must call base.Awake or the duplicate check is
            // skipped.
            CheckInputTypes();
        }

        /// <summary>
        /// This method will check if no InputType has been given more than once. And will log an error if it is.
        /// </summary>
        private void CheckInputTypes()
        {
            // List of all the input type names.
            List<eInputType> oListInputTypesName = new List<eInputType>();
            // Iterate through them to check repeated input type names.
            for (int i = 0; i < m_aoInputTypes.Length; i++)
            {
                // If the name is no in the list, we will add it.
                if (!oListInputTypesName.Contains(m_aoInputTypes[i].InputType))
                {
                    // Only the first occurrence of each InputType is kept in the list; later ones
                    // go to the error branch.
                    oListInputTypesName.Add(m_aoInputTypes[i].InputType);
                }
                else // in the other case, we will do the log.
                {
                    // We use an atring constant to log the error.
                    Debug.LogError(m_ksInputTypeEqualsError + m_aoInputTypes[i].InputType);
                }
            }
        }
        #endregion
        #region Internals
        /// <summary>
        ///     This method is to set the InputDispatcher and Input Settings to all InputTypes.
        /// </summary>
        /// <param name="oInputDispatcher"> The InputDispatcher reference</param>
        /// <param name="oSettings">The Settings reference</param>
        public virtual void SetInputDispatcherAndSettings(InputDispatcher oInputDispatcher, Settings oSettings, Commands oCommands)
        {
            // The oCommands argument is not used here; derived controllers that need it store it
            // themselves.
            for(int i=0; i< m_aoInputTypes.Length; i++)
            {
                m_aoInputTypes[i].SetInputDispatcherAndSettings(oInputDispatcher, oSettings);
            }
        }
        /// <summary>
        /// Virtual method to update extra data in DerivedClasses.
        /// </summary>
        public abstract void UpdateExtraData();
        /// <summary>
        /// Virtual method to process inputs.
        /// </summary>
        public abstract void Process();
        /// <summary>
        ///     This method is to set the PlatfromPointerInputModule when it is created.
        /// </summary>
        /// <param name="oPlatformPointerInputModule">The PlatfromPointerInputModule reference</param>
        public virtual void SetPlatformPointerInputModule(PlatformPointerInputModule oPlatformPointerInputModule)
        {
            // The array is created only when PointerCount is positive; with zero pointers
            // m_aoPointExtraData stays unset and later lookups through it throw.
            m_oPlatformPointerInputModule = oPlatformPointerInputModule;
            // Check if the pointerCount is at least one
            if (m_oPlatformPointerInputModule.PointerCount > 0)
            {
                // Initialize the PointerExtraData array
                m_aoPointExtraData = new PointExtraData[m_oPlatformPointerInputModule.PointerCount];
                // Iterate through the length of the array, creating a new PointerExtraData
                for (int i = 0; i < m_aoPointExtraData.Length; i++)
                {
                    m_aoPointExtraData[i] = new PointExtraData();
                }
            }
        }
        /// <summary>
        /// Virtual method to know wheter or not this controller is active.
        /// </summary>
        /// <returns>Bool value to know if the controller is active</returns>
        public virtual bool IsActive()
        {
            return true;
        }
        /// <summary>
        /// Virtual method to Deactivate this module.
        /// </summary>
        public virtual void DeactivateModule()
        {

        }
        /// <summary>
        /// Virtual method to activate this module.
        /// </summary>
        public virtual void ActivateModule()
        {

        }
        /// <summary>
        /// Virtual method to update this module.
        /// </summary>
        public virtual void UpdateModule()
        {

        }
        /// <summary>
        /// Virtual method to know wheter or not this controller is supported on this platfomr.
        /// </summary>
        /// <returns>Bool value to know if the controller is supported</returns>
        public virtual bool IsModuleSupported()
        {
            return true;
        }
        /// <summary>
        /// Virtual method to know wheter or not this controller should activate.
        /// </summary>
        /// <returns>Bool value to know if the controller should activate</returns>
        public virtual bool ShouldActivateModule()
        {
            return enabled && gameObject.activeInHierarchy;
        }
        /// <summary>
        /// Method to send an updated ExtraData to the InputManagers platfromPointerInputModule.
        /// </summary>
        /// <param name="iID">The id of the ExtraData of the InputManagers platfromPointerInputModule to update</param>
        /// <param name="oPointExtraData">The PointerExtraData reference. This will be set with the current state of the ExtraData if exists</param>
        /// <returns>Bool value to know whether the ID requested exists</returns>
        public bool GetPointExtraData(int iID, out PointExtraData oPointExtraData)
        {
            // Only the upper bound is checked, so a negative iID still throws
            // IndexOutOfRangeException.
            if (iID < m_aoPointExtraData.Length)
            {
                oPointExtraData = m_aoPointExtraData[iID];
                // Returns false for an entry that exists but has ended, even though the out value
                // is still set.
                return !oPointExtraData.IsEnd;
            }
            Debug.LogError("BaseInputController - id " + iID + " requested is out of index");
            oPointExtraData = null;
            return false;
        }
        /// <summary>
        /// Method to process all the input types that this controller has.
        /// </summary>
        protected void ProcessInputTypes(int iID)
        {
            // Iterate through the poll method of all the input types.
            for(int i=0; i< InputTypes.Length; i++)
            {
                // Every input type sees the same extra data entry, in array order.
                InputTypes[i].ProcessInputType(m_aoPointExtraData[iID]);
            }
        }
        #endregion
        #endregion
        #region Propierties
        protected BaseInputType[] InputTypes
        {
            get { return m_aoInputTypes; }
        }
        protected PlatformPointerInputModule PlatformPointerInputModule
        {
            get
            {
                return m_oPlatformPointerInputModule;
            }
            set
            {
                m_oPlatformPointerInputModule = value;
            }
        }
        /// <summary>
        /// Read only. Property to know the kinf of controller this is.
        /// </summary>
        public abstract eInputController InputController { get; }
        #endregion
    }
}
