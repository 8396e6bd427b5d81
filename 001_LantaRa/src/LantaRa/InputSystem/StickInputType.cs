using System.Collections.Generic;
using UnityEngine;

namespace LantaRa.InputSystem
{
    /// <summary>
    /// STICK: for a command with a stick setting, the slot's position as the stick's direction, sent while it is
    /// off centre and once more when it comes back; for a command with a flick setting, the flick's direction when
    /// the pointer flicks (at its end if the setting waits for it).
    /// </summary>
    public class StickInputType : BaseInputType
    {
        #region Variables
        /// <summary>
        /// The slots whose last direction sent was off centre.
        /// </summary>
        private HashSet<int> m_aiOffCentre = new HashSet<int>();
        #endregion

        #region Methods
        public override void ProcessInputType(PointExtraData oPointExtraData)
        {
            eInputCommand[] aeCommands = oPointExtraData.Commands;
            for (int i = 0; i < aeCommands.Length; i++)
            {
                if (FindSetting(Settings.m_aoStickSettings, aeCommands[i]) != null)
                {
                    Vector3 v3Direction = oPointExtraData.CurrentPosition;
                    bool bOffCentre = v3Direction != Vector3.zero;
                    if (bOffCentre || m_aiOffCentre.Contains(oPointExtraData.ID))
                    {
                        Dispatch(aeCommands[i], v3Direction, oPointExtraData.ID);
                    }
                    if (bOffCentre)
                    {
                        m_aiOffCentre.Add(oPointExtraData.ID);
                    }
                    else
                    {
                        m_aiOffCentre.Remove(oPointExtraData.ID);
                    }
                }

                FlickSetting oFlickSetting = FindSetting(Settings.m_aoFlickSettings, aeCommands[i]);
                if (oFlickSetting != null && (oPointExtraData.IsEnd || !oFlickSetting.m_bWaitUpToCheckFlick) && IsFlick(oFlickSetting, oPointExtraData))
                {
                    float fDistance;
                    float fTime;
                    Vector3 v3Direction;
                    oPointExtraData.GetGestureStatus(out fDistance, out fTime, out v3Direction);
                    Dispatch(aeCommands[i], v3Direction, oPointExtraData.ID);
                }
            }
        }
        #endregion

        #region Properties
        public override eInputType InputType { get { return eInputType.STICK; } }
        #endregion
    }
}
