/*
 * Creates a native purchase result handler and hooks its finish callback to OnPurchaseFinished
 * through a CallbackWrapper. When called with a non-zero result pointer, it wraps that pointer in
 * a PurchaseResult that is disposed right after the user's handler returns. It then raises
 * OnPurchaseFinishedCalled, which InGameProduct.Purchase uses to dispose this handler.
 */
using System;
using System.Runtime.InteropServices;

namespace PRITAVIA
{
	internal class PurchaseResultHandler : IDisposable
	{
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern System.IntPtr IPurchaseResultHandler_Create();
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern void IPurchaseResultHandler_Destroy(System.IntPtr _this);

		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern void IPurchaseResultHandler_SetOnPurchaseFinishedCallback(System.IntPtr _this, System.IntPtr callback);

		private OnPurchaseFinishedCallback OnPurchaseFinishedDelegate 
		{
			get
			{
				return new OnPurchaseFinishedCallback(this.OnPurchaseFinished);
			}
		}

		internal event Action<PurchaseResultHandler> OnPurchaseFinishedCalled;

		internal System.IntPtr interfacePtr;
		private IPurchaseResultHandler eventHandler;
		private CallbackWrapper cbOnPurchaseFinished;

		public PurchaseResultHandler(IPurchaseResultHandler eventHandler)
		{
			this.eventHandler = eventHandler;
			interfacePtr = IPurchaseResultHandler_Create();
			cbOnPurchaseFinished = new CallbackWrapper(OnPurchaseFinishedDelegate, IPurchaseResultHandler_SetOnPurchaseFinishedCallback, interfacePtr);
		}

		/// <summary>
		/// Unregisters the callback before destroying the native handler; each step checks its
		/// field, so repeated calls do nothing.
		/// </summary>
		public void Dispose()
		{
			if (cbOnPurchaseFinished != null)
			{
				cbOnPurchaseFinished.Dispose();
				cbOnPurchaseFinished = null;
			}

			if (interfacePtr != System.IntPtr.Zero)
			{
				IPurchaseResultHandler_Destroy(interfacePtr);
				interfacePtr = System.IntPtr.Zero;
			}
		}

		public void OnPurchaseFinished(System.IntPtr interfacePtr)
		{
			// A zero pointer is ignored entirely, so neither the user handler nor
			// OnPurchaseFinishedCalled runs and no cleanup is triggered.
			if (interfacePtr != System.IntPtr.Zero)
			{
				using (var result = new PurchaseResult(interfacePtr))
				{
					eventHandler.OnPurchaseFinished(result);
				}

				if (OnPurchaseFinishedCalled != null)
				{
					OnPurchaseFinishedCalled(this);
				}
			}
		}
	}
}
