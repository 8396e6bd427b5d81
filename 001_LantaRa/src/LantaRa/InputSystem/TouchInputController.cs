namespace LantaRa.InputSystem
{
    /// <summary>
    /// Touch controller: each finger as a pointer.
    /// </summary>
    public class TouchInputController : BaseInputController
    {
        #region Methods
        public override void UpdateExtraData()
        {
        }

        public override void Process()
        {
        }
        #endregion

        #region Propierties
        public override eInputController InputController { get { return eInputController.TOUCH; } }
        #endregion
    }
}
