/*
 * When a pointer or key ends, sends TAPUP for each of its commands that has a tap-up setting, if
 * the press lasted no longer than the tap time and, where the command has a flick setting, the
 * movement was not a flick.
 */
namespace LantaRa.InputSystem
{
    /// <summary>
    /// TAPUP: a pointer or key ending within its command's tap time, unless the command's flick setting counts the
    /// movement as a flick.
    /// </summary>
    public class TapUpInputType : BaseInputType
    {
        #region Methods
        public override void ProcessInputType(PointExtraData oPointExtraData)
        {
            if (oPointExtraData.IsEnd)
            {
                float fDistance;
                float fTime;
                UnityEngine.Vector3 v3Direction;
                oPointExtraData.GetGestureStatus(out fDistance, out fTime, out v3Direction);
                eInputCommand[] aeCommands = oPointExtraData.Commands;
                for (int i = 0; i < aeCommands.Length; i++)
                {
                    TapUpSetting oTapUpSetting = FindSetting(Settings.m_aoTapUpSettings, aeCommands[i]);
                    FlickSetting oFlickSetting = FindSetting(Settings.m_aoFlickSettings, aeCommands[i]);
                    // The time check is inclusive: with a 0.5 s tap time, a release after exactly
                    // 0.5 s is sent and one after 0.7 s is not. A command without a flick setting
                    // skips the flick test. A quick swipe over 0.1 of the screen in 0.1 s moves at
                    // 1 screen a second, which counts as a flick under a 0.6 speed and 0.05
                    // distance, so no TAPUP is sent.
                    if (oTapUpSetting != null && fTime <= oTapUpSetting.m_fTapTime && (oFlickSetting == null || !IsFlick(oFlickSetting, oPointExtraData)))
                    {
                        Dispatch(aeCommands[i], oPointExtraData.CurrentPosition, oPointExtraData.ID);
                    }
                }
            }
        }
        #endregion

        #region Properties
        public override eInputType InputType { get { return eInputType.TAPUP; } }
        #endregion
    }
}
