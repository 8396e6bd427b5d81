namespace PRITAVIA
{
	/**
	 * The interface for, e.g. reporting of intentional exit
	 */
	public interface IApplicationService
	{
		/**
		 * Report if user has chosen to voluntarily exit the game.
		 */
		void ReportIntentionalGameExit();

		/**
		 * Set the event handler to be notified of OS application events.
		 */
		void SetEventHandler(IApplicationEventHandler _handler);
	}
}
