/*
 * Wraps one native product pointer, forwarding getters to sdkfrontend.dll and copying returned
 * ANSI strings into managed strings. Dispose calls the native release once and then clears the
 * pointer. Purchase bridges a managed IPurchaseResultHandler into a native handler object and
 * hands that wrapper to ObjectStorage until its finish callback runs, after which it is disposed
 * and released from ObjectStorage.
 */
using System;
using System.Runtime.InteropServices;

namespace PRITAVIA
{
	internal class InGameProduct : IInGameProduct, IDisposable
	{
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		[return: MarshalAs(UnmanagedType.I1)]
		static extern bool IInGameProduct_IsPurchased(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern System.IntPtr IInGameProduct_GetToken(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern System.IntPtr IInGameProduct_GetCurrency(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		[return: MarshalAs(UnmanagedType.I1)]
		static extern bool IInGameProduct_IsActive(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern void IInGameProduct_Release(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern System.IntPtr IInGameProduct_GetDescription(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern IInGameProductType IInGameProduct_GetType(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern double IInGameProduct_GetPrice(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern System.IntPtr IInGameProduct_GetFormattedPrice(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern Errors IInGameProduct_Purchase(System.IntPtr _this, IntPtr _eventHandler);

		private System.IntPtr interfacePtr;

		public InGameProduct(System.IntPtr interfacePtr)
		{
			this.interfacePtr = interfacePtr;
		}

		public void Dispose()
		{
			// The zero check makes a second Dispose a no-op, so the native release is called at
			// most once for this wrapper.
			if(interfacePtr != System.IntPtr.Zero)
			{
				Release();
				this.interfacePtr = System.IntPtr.Zero;
			}
		}

		public bool IsPurchased()
		{
			return IInGameProduct_IsPurchased(interfacePtr);
		}

		public string GetToken()
		{
			// PtrToStringAnsi copies the native text and returns null if the native call gives a
			// zero pointer.
			return Marshal.PtrToStringAnsi(IInGameProduct_GetToken(interfacePtr));
		}

		public string GetCurrency()
		{
			return Marshal.PtrToStringAnsi(IInGameProduct_GetCurrency(interfacePtr));
		}

		public bool IsActive()
		{
			return IInGameProduct_IsActive(interfacePtr);
		}

		private void Release()
		{
			IInGameProduct_Release(interfacePtr);
		}

		public string GetDescription()
		{
			return Marshal.PtrToStringAnsi(IInGameProduct_GetDescription(interfacePtr));
		}

		/// <summary>
		/// Declaring a parameterless GetType hides object.GetType, so on an InGameProduct or
		/// IInGameProduct reference this returns the product type rather than a System.Type.
		/// </summary>
		public IInGameProductType GetType()
		{
			return IInGameProduct_GetType(interfacePtr);
		}

		public double GetPrice()
		{
			return IInGameProduct_GetPrice(interfacePtr);
		}

		public string GetFormattedPrice()
		{
			return Marshal.PtrToStringAnsi(IInGameProduct_GetFormattedPrice(interfacePtr));
		}

		/// <summary>
		/// Throws before any native work when the handler is null. Otherwise a native handler is
		/// created for the call; only when the native purchase returns Success is it stored and set
		/// up for cleanup on completion, and every Errors value is returned to the caller
		/// unchanged.
		/// </summary>
		public Errors Purchase(IPurchaseResultHandler eventHandler)
		{
			if(eventHandler == null)
			{
				throw new PRITAVIAException("Null IPurchaseResultHandler not allowed");
			}
			var eventHandlerWrapper = new PurchaseResultHandler(eventHandler);
			Errors returnValue = IInGameProduct_Purchase(interfacePtr, eventHandlerWrapper.interfacePtr);
			if(returnValue == Errors.Success)
			{
				ObjectStorage.Instance.StoreObject(eventHandlerWrapper);
				// The lambda captures the wrapper itself, so the purchase callback disposes it,
				// which unregisters the callback and destroys the native handler, and then removes
				// it from storage.
				eventHandlerWrapper.OnPurchaseFinishedCalled += x => 
				{
					eventHandlerWrapper.Dispose();
					ObjectStorage.Instance.ReleaseObject(eventHandlerWrapper);
				};
			}
			return returnValue;
		}
	}
}
