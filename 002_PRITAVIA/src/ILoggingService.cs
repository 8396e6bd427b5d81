namespace PRITAVIA
{
	/**
	 * The interface of the logging API.
	 */
	public interface ILoggingService
	{
		/**
		 * Reports the log message to platform.
		 */
		void Report(Severity _severity, string _message);
	}
}
