/*
 * Wraps a native billing service pointer and forwards each call to sdkfrontend.dll, turning
 * returned pointers into InGameProduct or PurchaseResult wrappers. A zero pointer from the native
 * side becomes null, so callers must check results before use. Each lookup builds a fresh wrapper,
 * and the caller owns it and disposes it to release the native object.
 */
using System;
using System.Runtime.InteropServices;

namespace PRITAVIA
{
	internal class InGameBillingService : IInGameBillingService, IDisposable
	{
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern System.IntPtr IInGameBillingService_GetProductByToken(System.IntPtr _this, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string _token);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		[return: MarshalAs(UnmanagedType.I1)]
		static extern bool IInGameBillingService_IsSupported(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern System.IntPtr IInGameBillingService_GetFirstUnfulfilledPurchase(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern int IInGameBillingService_GetProductCount(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern System.IntPtr IInGameBillingService_GetProductByIndex(System.IntPtr _this, int _index);

		private System.IntPtr interfacePtr;

		public InGameBillingService(System.IntPtr interfacePtr)
		{
			this.interfacePtr = interfacePtr;
		}

		public void Dispose()
		{
			// Only forgets the pointer; unlike the product and result wrappers, no native release
			// call is made here.
			if (interfacePtr != System.IntPtr.Zero)
			{
				this.interfacePtr = System.IntPtr.Zero;
			}
		}

		public IInGameProduct GetProductByToken(string _token)
		{
			// The token is marshalled as an ANSI, null-terminated string for the lookup.
			System.IntPtr returnValueWrappedPtr = IInGameBillingService_GetProductByToken(interfacePtr, _token);
			if (returnValueWrappedPtr != System.IntPtr.Zero)
			{
				return new InGameProduct(returnValueWrappedPtr);
			}
			else
			{
				return null;
			}
		}

		public bool IsSupported()
		{
			return IInGameBillingService_IsSupported(interfacePtr);
		}

		public IPurchaseResult GetFirstUnfulfilledPurchase()
		{
			System.IntPtr returnValueWrappedPtr = IInGameBillingService_GetFirstUnfulfilledPurchase(interfacePtr);
			if (returnValueWrappedPtr != System.IntPtr.Zero)
			{
				return new PurchaseResult(returnValueWrappedPtr);
			}
			else
			{
				return null;
			}
		}

		public int GetProductCount()
		{
			return IInGameBillingService_GetProductCount(interfacePtr);
		}

		/// <summary>
		/// Together with GetProductCount this allows enumeration: a count of 3 means indices 0, 1
		/// and 2. Whatever the index, a zero pointer from the native side yields null.
		/// </summary>
		public IInGameProduct GetProductByIndex(int _index)
		{
			System.IntPtr returnValueWrappedPtr = IInGameBillingService_GetProductByIndex(interfacePtr, _index);
			if (returnValueWrappedPtr != System.IntPtr.Zero)
			{
				return new InGameProduct(returnValueWrappedPtr);
			}
			else
			{
				return null;
			}
		}
	}
}
