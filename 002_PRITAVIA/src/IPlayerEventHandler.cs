namespace PRITAVIA
{
	/**
	 * Allows the user to implement some callbacks for certain events.
	 */
	public interface IPlayerEventHandler
	{
		/**
		 * Notifies the user when a user disconnects from his/her console.
		 */
		void OnPlayerDisconnected(IPlayer _player);

		/**
		 * Notifies the user when an user successfully connects to the console.
		 */
		void OnPlayerConnected(IPlayer _player);
	}
}
