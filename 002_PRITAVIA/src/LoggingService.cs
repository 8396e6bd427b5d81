/*
 * Forwards log reports to the native logging service; the message goes out as an ANSI
 * null-terminated string, with the severity passed as its enum value.
 */
using System;
using System.Runtime.InteropServices;

namespace PRITAVIA
{
	internal class LoggingService : ILoggingService, IDisposable
	{
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern void ILoggingService_Report(System.IntPtr _this, Severity _severity, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string _message);

		private System.IntPtr interfacePtr;

		public LoggingService(System.IntPtr interfacePtr)
		{
			this.interfacePtr = interfacePtr;
		}

		public void Dispose()
		{
			// Clears only the managed pointer; no native release is called.
			if(interfacePtr != System.IntPtr.Zero)
			{
				this.interfacePtr = System.IntPtr.Zero;
			}
		}

		public void Report(Severity _severity, string _message)
		{
			ILoggingService_Report(interfacePtr, _severity, _message);
		}
	}

}
