namespace PRITAVIA
{
	/**
	 * The interface of the game console 'user' API.
	 */
	public interface IPlayerService
	{
		/**
		 * Get the number of users currently logged in.
		 */
		int GetPlayerCount();

		/**
		 * Get an user by index.
		 */
		IPlayer GetPlayerByIndex(int _index);

		/**
		 * Set an event handler to receive notifications about changing users.
		 */
		void SetUserEventHandler(IPlayerEventHandler _handler);

		/**
		 * Get a user by gamepadId.
		 */
		IPlayer GetPlayerByDeviceId(int _gamePadId);
	}

}
