/*
 * Builds a native player event handler and hooks its connect and disconnect callbacks to managed
 * methods, each through a CallbackWrapper that keeps the delegate referenced. When native code
 * reports a player, the pointer is wrapped in a temporary Player and passed to the user's
 * IPlayerEventHandler, and then the matching internal event fires. Dispose unregisters both
 * callbacks before destroying the native handler.
 */
using System;
using System.Runtime.InteropServices;

namespace PRITAVIA
{
	internal class PlayerEventHandler : IDisposable
	{
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern System.IntPtr IPlayerEventHandler_Create();
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern void IPlayerEventHandler_Destroy(System.IntPtr _this);

		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern void IPlayerEventHandler_SetOnPlayerDisconnectedCallback(System.IntPtr _this, System.IntPtr callback);


		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern void IPlayerEventHandler_SetOnPlayerConnectedCallback(System.IntPtr _this, System.IntPtr callback);


		/// <summary>
		/// Each get creates a new delegate; the constructor reads it once, and CallbackWrapper
		/// stores that instance, which is the one the native side calls.
		/// </summary>
		private OnPlayerDisconnectedCallback OnPlayerDisconnectedDelegate 
		{
			get
			{
				return new OnPlayerDisconnectedCallback(this.OnPlayerDisconnected);
			}
		}

		private OnPlayerConnectedCallback OnPlayerConnectedDelegate 
		{
			get
			{
				return new OnPlayerConnectedCallback(this.OnPlayerConnected);
			}
		}

		internal event Action<PlayerEventHandler> OnPlayerDisconnectedCalled;
		internal event Action<PlayerEventHandler> OnPlayerConnectedCalled;

		internal System.IntPtr interfacePtr;
		private IPlayerEventHandler eventHandler;
		private CallbackWrapper cbOnPlayerDisconnected;
		private CallbackWrapper cbOnPlayerConnected;

		public PlayerEventHandler(IPlayerEventHandler eventHandler)
		{
			this.eventHandler = eventHandler;
			// The native handler must exist before the callbacks are set, since both setters
			// receive its pointer.
			interfacePtr = IPlayerEventHandler_Create();
			cbOnPlayerDisconnected = new CallbackWrapper(OnPlayerDisconnectedDelegate, IPlayerEventHandler_SetOnPlayerDisconnectedCallback, interfacePtr);
			cbOnPlayerConnected = new CallbackWrapper(OnPlayerConnectedDelegate, IPlayerEventHandler_SetOnPlayerConnectedCallback, interfacePtr);
		}

		public void Dispose()
		{
			if (cbOnPlayerDisconnected != null)
			{
				cbOnPlayerDisconnected.Dispose();
				cbOnPlayerDisconnected = null;
			}

			if (cbOnPlayerConnected != null)
			{
				cbOnPlayerConnected.Dispose();
				cbOnPlayerConnected = null;
			}

			// Destroying comes last, so both callbacks are already unregistered when the native
			// handler is freed.
			if (interfacePtr != System.IntPtr.Zero)
			{
				IPlayerEventHandler_Destroy(interfacePtr);
				interfacePtr = System.IntPtr.Zero;
			}
		}

		public void OnPlayerDisconnected(System.IntPtr interfacePtr)
		{
			if (interfacePtr != System.IntPtr.Zero)
			{
				// The Player wrapper is disposed as soon as the user handler returns, so the
				// handler should use it only during the call and not store it.
				using (var plr = new Player(interfacePtr))
				{
					eventHandler.OnPlayerDisconnected(plr);
				}

				if (OnPlayerDisconnectedCalled != null)
				{
					OnPlayerDisconnectedCalled(this);
				}
			}
		}

		public void OnPlayerConnected(System.IntPtr interfacePtr)
		{
			if (interfacePtr != System.IntPtr.Zero)
			{
				using (var plr = new Player(interfacePtr))
				{
					eventHandler.OnPlayerConnected(plr);
				}

				if (OnPlayerConnectedCalled != null)
				{
					OnPlayerConnectedCalled(this);
				}
			}
		}
	}
}
