namespace PRITAVIA
{
	/**
	 * Frame filler service interface class
	 */
	public interface IFrameFillerService
	{
		/**
		 * Disable frame filling, can be called by user if they wish
		 */
		void Disable();

		/**
		 * Enable frame filling, can be called by user if they wish
		 */
		void Enable();

	}
}
