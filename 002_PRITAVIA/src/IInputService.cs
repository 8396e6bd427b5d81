namespace PRITAVIA
{
	/**
	 * The interface for input related functionality
	 */
	public interface IInputService
	{
		/**
		 * Get input device type at a controller port.
		 *
		 * @param gamepad: The gamepad port to query for device type
		 * @return The device type.
		 */
		InputDeviceType GetDeviceType(int _gamepad);

		/**
		 * Set an event handler to receive notifications about changed input devices.
		 * 
		 * @param _handler: the event handler listening to input update events.
		 */
		void SetDeviceChangedHandler(IInputEventHandler _handler);

		/**
		 * Get the button name of a button
		 *
		 * @param gamepad: The gamepad port
		 * @param buttonId: The button id provided
		 */
		string GetButtonName(int _gamepad, int _buttonId);
	}
}
