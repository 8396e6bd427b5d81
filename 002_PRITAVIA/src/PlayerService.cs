/*
 * Wraps a native player service, turning returned player pointers into new Player wrappers or
 * null. At most one user event handler is registered at a time: SetUserEventHandler creates a
 * PlayerEventHandler and passes its native pointer to the service, and passing null removes it.
 * Dispose detaches and disposes any registered handler before forgetting the service pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace PRITAVIA
{
	internal class PlayerService : IPlayerService, IDisposable
	{
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern int IPlayerService_GetPlayerCount(System.IntPtr _this);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern System.IntPtr IPlayerService_GetPlayerByIndex(System.IntPtr _this, int _index);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern void IPlayerService_SetUserEventHandler(System.IntPtr _this, System.IntPtr _handler);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern System.IntPtr IPlayerService_GetPlayerByDeviceId(System.IntPtr _this, int _gamePadId);

		private System.IntPtr interfacePtr;

		public PlayerService(System.IntPtr interfacePtr)
		{
			this.interfacePtr = interfacePtr;
			this.eventHandlerWrapper1 = null;
		}

		public void Dispose()
		{
			// The native service drops the handler before the wrapper unregisters its callbacks
			// and destroys its native handler.
			if(eventHandlerWrapper1 != null)
			{
				IPlayerService_SetUserEventHandler(interfacePtr, IntPtr.Zero);
				eventHandlerWrapper1.Dispose();
				eventHandlerWrapper1 = null;
			}

			if(interfacePtr != System.IntPtr.Zero)
			{
				this.interfacePtr = System.IntPtr.Zero;
			}
		}

		public int GetPlayerCount()
		{
			return IPlayerService_GetPlayerCount(interfacePtr);
		}

		/// <summary>
		/// Each call builds a new Player for the returned pointer, which the caller disposes; a
		/// zero pointer returns null.
		/// </summary>
		public IPlayer GetPlayerByIndex(int _index)
		{
			System.IntPtr returnValueWrappedPtr = IPlayerService_GetPlayerByIndex(interfacePtr, _index);
			if(returnValueWrappedPtr != System.IntPtr.Zero)
			{
				return new Player(returnValueWrappedPtr);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Holds the single registered handler wrapper, with null meaning none; while set, it keeps
		/// the native handler and its callback delegates referenced.
		/// </summary>
		private PlayerEventHandler eventHandlerWrapper1;

		public void SetUserEventHandler(IPlayerEventHandler eventHandler)
		{
			if(eventHandler == null)
			{
				// Clearing disposes the wrapper first and then tells the native service to drop
				// its handler; with nothing set, the wrapper step is skipped and only the zero
				// pointer is passed.
				if(eventHandlerWrapper1 != null)
				{
					eventHandlerWrapper1.Dispose();
					eventHandlerWrapper1 = null;
				}

				IPlayerService_SetUserEventHandler(interfacePtr, IntPtr.Zero);
			}
			else
			{
				// Replacing a handler takes a null call first; a second non-null call throws and
				// leaves the registered one in place.
				if(eventHandlerWrapper1 != null)
				{
					throw new PRITAVIAException("Event handler is already set. Cannot set another!");
				}

				eventHandlerWrapper1 = new PlayerEventHandler(eventHandler);
				IPlayerService_SetUserEventHandler(interfacePtr, eventHandlerWrapper1.interfacePtr);
			}
		}

		public IPlayer GetPlayerByDeviceId(int _gamePadId)
		{
			System.IntPtr returnValueWrappedPtr = IPlayerService_GetPlayerByDeviceId(interfacePtr, _gamePadId);
			if(returnValueWrappedPtr != System.IntPtr.Zero)
			{
				return new Player(returnValueWrappedPtr);
			}
			else
			{
				return null;
			}
		}
	}
}
