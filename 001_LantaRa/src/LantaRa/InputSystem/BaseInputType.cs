using UnityEngine;

namespace LantaRa.InputSystem
{
    /// <summary>
    /// Turns a pointer's data into commands of one input type, sent through the input dispatcher. Only the commands
    /// the Settings name for this type are sent.
    /// </summary>
    public abstract class BaseInputType : MonoBehaviour
    {
        #region Variables
        private InputDispatcher m_oInputDispatcher;
        private Settings m_oSettings;
        #endregion

        #region Methods
        public virtual void SetInputDispatcherAndSettings(InputDispatcher oInputDispatcher, Settings oSettings)
        {
            m_oInputDispatcher = oInputDispatcher;
            m_oSettings = oSettings;
        }

        /// <summary>
        /// Reads the pointer's data and sends the commands it gives.
        /// </summary>
        public abstract void ProcessInputType(PointExtraData oPointExtraData);

        /// <summary>
        /// The setting of that command in the list, or null when the list has none.
        /// </summary>
        protected static T FindSetting<T>(T[] aoSettings, eInputCommand eCommand) where T : BaseSetting
        {
            for (int i = 0; i < aoSettings.Length; i++)
            {
                if (aoSettings[i].m_eCommand == eCommand)
                {
                    return aoSettings[i];
                }
            }
            return null;
        }

        /// <summary>
        /// True when the pointer moved at least the flick distance at the flick speed (normalized screen units).
        /// </summary>
        protected static bool IsFlick(FlickSetting oFlickSetting, PointExtraData oPointExtraData)
        {
            float fDistance;
            float fTime;
            Vector3 v3Direction;
            oPointExtraData.GetGestureStatus(out fDistance, out fTime, out v3Direction);
            return fDistance >= oFlickSetting.m_fMinFlickDistance && fTime > 0f && fDistance / fTime >= oFlickSetting.m_fFlickSpeed;
        }

        protected void Dispatch(eInputCommand eCommand, Vector3 v3Point, int iID)
        {
            m_oInputDispatcher.Dispatch(InputType, eCommand, v3Point, iID);
        }
        #endregion

        #region Properties
        public abstract eInputType InputType { get; }

        protected Settings Settings
        {
            get { return m_oSettings; }
        }
        #endregion
    }
}
