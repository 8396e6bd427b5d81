namespace PRITAVIA
{
	/**
	 * An interface for receiving input dispatch notifications.
	 */
	public interface IInputEventHandler
	{
		/**
		 * Triggered when the device of a gamepad port or other input device changes.
		 */
		void OnDeviceChanged();
	}
}
