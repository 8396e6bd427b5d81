namespace LantaRa.InputSystem
{
    /// <summary>
    /// UP: a pointer or key ending, for each of its commands that has an up setting.
    /// </summary>
    public class UpInputType : BaseInputType
    {
        #region Methods
        public override void ProcessInputType(PointExtraData oPointExtraData)
        {
            if (oPointExtraData.IsEnd)
            {
                eInputCommand[] aeCommands = oPointExtraData.Commands;
                for (int i = 0; i < aeCommands.Length; i++)
                {
                    if (FindSetting(Settings.m_aoUpSettings, aeCommands[i]) != null)
                    {
                        Dispatch(aeCommands[i], oPointExtraData.CurrentPosition, oPointExtraData.ID);
                    }
                }
            }
        }
        #endregion

        #region Properties
        public override eInputType InputType { get { return eInputType.UP; } }
        #endregion
    }
}
