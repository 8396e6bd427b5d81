namespace TBR
{
    /// <summary>
    /// The tramp's idle state.
    /// </summary>
    public class CharStateTrampIdle : FSMCharState
    {
        #region Methods
        /// <summary>
        /// Plays one of the idle animations at random; called from an animation event.
        /// </summary>
        public void RandomIdle()
        {
        }
        #endregion
    }
}
