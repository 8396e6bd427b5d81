/*
 * Registers a managed delegate as a native callback through a setter call, and unregisters it on
 * disposal by passing a zero pointer through the same setter. The delegate is held in a field
 * because the native side keeps only a function pointer, and an unreferenced delegate could be
 * garbage-collected.
 */
using System;
using System.Runtime.InteropServices;

namespace PRITAVIA
{
	internal class CallbackWrapper : IDisposable
	{
		internal delegate void SetEventHandlerMethod(System.IntPtr _this, System.IntPtr eventHandler);
		
		private System.IntPtr interfacePtr;

		private System.IntPtr callbackPtr;
		private Delegate callback;
		private SetEventHandlerMethod eventHandlerSetterMethod;

		internal CallbackWrapper(Delegate callback, SetEventHandlerMethod eventHandlerSetterMethod, System.IntPtr interfacePtr)
		{
			this.callback = callback;
			this.callbackPtr = Marshal.GetFunctionPointerForDelegate(callback);
			this.interfacePtr = interfacePtr;
			this.eventHandlerSetterMethod = eventHandlerSetterMethod;
			this.eventHandlerSetterMethod (interfacePtr, callbackPtr);
		}
		
		public void Dispose()
		{
			if(callback != null)
			{
				eventHandlerSetterMethod (interfacePtr, IntPtr.Zero);
				callback = null;
				callbackPtr = IntPtr.Zero;
				interfacePtr = IntPtr.Zero;
				eventHandlerSetterMethod = null;
			}
		}
	}
}
