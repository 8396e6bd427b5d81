namespace PRITAVIA
{
	/**
	 * The interface for asynchronous frame capture functionality
	 */
	public interface IAsyncCaptureService
	{
		/**
		 * Enable asynchronous capture.
		 */
		void Enable();

		/**
		 * Disable asynchronous capture.
		 * This allows resources to be released.
		 */
		void Disable();
	}
}
