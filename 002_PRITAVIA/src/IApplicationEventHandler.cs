namespace PRITAVIA
{
	/**
	 * Allows the user to implement some callbacks for certain application events
	 */
	public interface IApplicationEventHandler
	{
		/**
		 * The platform requested exit from your game. You can save/notify the player that you're exiting and shut down all systems.
		 */
		void OnExitRequested();

		/**
		 * The platform is resuming. You can re-acquire resources, you'll be able to run again and should resume the loop.
		 */
		void OnResumed();

		/**
		 * The platform is pausing. You have to free up as much resources as possible as you may be terminated soon and/or kept in a frozen but alive state.
		 */
		void OnPaused();
	}
}
