/*
 * Wraps one native purchase result pointer, forwarding queries and fulfillment reports to
 * sdkfrontend.dll. Strings returned by the native side are copied with PtrToStringAnsi, which
 * gives null for a zero pointer. Dispose calls the native release once and clears the pointer, so
 * later calls do nothing. Instances come from GetFirstUnfulfilledPurchase, which the caller
 * disposes, and from PurchaseResultHandler.OnPurchaseFinished, which disposes them right after the
 * user callback.
 */
using System;
using System.Runtime.InteropServices;

namespace PRITAVIA
{
	internal class PurchaseResult : IPurchaseResult, IDisposable
	{
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern System.IntPtr IPurchaseResult_GetProductToken(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern void IPurchaseResult_ReportFulfillmentSuccess(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern Errors IPurchaseResult_GetResult(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern void IPurchaseResult_Release(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern System.IntPtr IPurchaseResult_GetPurchaseTime(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern void IPurchaseResult_ReportFulfillmentFailure(System.IntPtr _this, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string _reason);

		private System.IntPtr interfacePtr;

		public PurchaseResult(System.IntPtr interfacePtr)
		{
			this.interfacePtr = interfacePtr;
		}

		public void Dispose()
		{
			if(interfacePtr != System.IntPtr.Zero)
			{
				Release();
				this.interfacePtr = System.IntPtr.Zero;
			}
		}

		public string GetProductToken()
		{
			return Marshal.PtrToStringAnsi(IPurchaseResult_GetProductToken(interfacePtr));
		}

		public void ReportFulfillmentSuccess()
		{
			IPurchaseResult_ReportFulfillmentSuccess(interfacePtr);
		}

		/// <summary>
		/// Returns the native Errors code, where Success is 0 and any other value names the
		/// failure.
		/// </summary>
		public Errors GetResult()
		{
			return IPurchaseResult_GetResult(interfacePtr);
		}

		private void Release()
		{
			IPurchaseResult_Release(interfacePtr);
		}

		public string GetPurchaseTime()
		{
			return Marshal.PtrToStringAnsi(IPurchaseResult_GetPurchaseTime(interfacePtr));
		}

		public void ReportFulfillmentFailure(string _reason)
		{
			// The reason text is marshalled as an ANSI null-terminated string.
			IPurchaseResult_ReportFulfillmentFailure(interfacePtr, _reason);
		}
	}
}
