namespace LantaRa.InputSystem
{
    /// <summary>
    /// Mouse controller: the mouse buttons as pointers.
    /// </summary>
    public class MouseInputController : BaseInputController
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
        public override eInputController InputController { get { return eInputController.MOUSE; } }
        #endregion
    }
}
