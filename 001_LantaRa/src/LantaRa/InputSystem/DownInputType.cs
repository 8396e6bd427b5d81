namespace LantaRa.InputSystem
{
    /// <summary>
    /// DOWN: a pointer or key starting, for each of its commands that has a down setting.
    /// </summary>
    public class DownInputType : BaseInputType
    {
        #region Methods
        public override void ProcessInputType(PointExtraData oPointExtraData)
        {
            if (oPointExtraData.IsStart)
            {
                eInputCommand[] aeCommands = oPointExtraData.Commands;
                for (int i = 0; i < aeCommands.Length; i++)
                {
                    if (FindSetting(Settings.m_aoDownSettings, aeCommands[i]) != null)
                    {
                        Dispatch(aeCommands[i], oPointExtraData.CurrentPosition, oPointExtraData.ID);
                    }
                }
            }
        }
        #endregion

        #region Properties
        public override eInputType InputType { get { return eInputType.DOWN; } }
        #endregion
    }
}
