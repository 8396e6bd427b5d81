/*
 * Managed bindings over a native frontend library. Frontend.Initialize starts the native side,
 * asks it for each service by a fixed GUID, and wraps every non-zero pointer in a managed class.
 * Those wrappers are kept in a static dictionary keyed by the service's interface type. Callers
 * fetch services through QueryInterface<T>, and Frontend.Release disposes every wrapper before
 * releasing the native library. Services that take callbacks wrap the caller's handler in a native
 * handler object whose callbacks are registered through CallbackWrapper; a service holds one
 * handler at a time and must be cleared with null before another is set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using VARIANT_BOOL = System.Int16;

namespace PRITAVIA {

    /// <summary>
    /// Raised for misuse of the bindings, such as a second Initialize or setting a second event
    /// handler; the constructor is internal, so only this assembly creates it.
    /// </summary>
    public class PRITAVIAException : Exception {
        internal PRITAVIAException(string message) : base(message) {}
    }

    public static class Frontend
    {
        /// <summary>
        /// The only shared state. Null means not initialized: before Initialize, after a failed
        /// Initialize, or after Release. Initialize, Release and QueryInterface all branch on that
        /// null check.
        /// </summary>
        private static Dictionary<System.Type, System.Object> interfaces;

        // init/release
        [DllImport("sdkfrontend.dll", EntryPoint = "Initialize", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int PRITAVIA_Initialize(int _version);

        /// <summary>
        /// Returns the native interface pointer for a GUID, or zero when that service is not
        /// available; Initialize treats zero as "service absent".
        /// </summary>
        [DllImport("sdkfrontend.dll", EntryPoint = "QueryInterface", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern System.IntPtr PRITAVIA_QueryInterfacePtr(ref _GUID id);

        [DllImport("sdkfrontend.dll", EntryPoint = "Release", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void PRITAVIA_Release();

        //----------------------------------------------

        private static System.IntPtr QueryNativeInterface(System.Guid id)
        {
            // Guid.ToByteArray stores Data1, Data2 and Data3 little-endian, so BitConverter
            // rebuilds them as numbers on a little-endian host. For example,
            // 00000001-0002-0003-... gives bytes 01 00 00 00 02 00 03 00, which read back as
            // Data1=1, Data2=2 and Data3=3.
            var guidBytes = id.ToByteArray();
            var native = new _GUID
            {
                Data1 = BitConverter.ToInt32(guidBytes, 0),
                Data2 = BitConverter.ToInt16(guidBytes, 4),
                Data3 = BitConverter.ToInt16(guidBytes, 6),
                Data4 = new byte[8]
            };
            // The last eight bytes are in display order in both layouts, so they are copied
            // unchanged.
            Array.Copy(guidBytes, 8, native.Data4, 0, 8);
            return PRITAVIA_QueryInterfacePtr(ref native);
        }

        //----------------------------------------------

        public static bool Initialize(int version)
        {
            // A second call without Release in between throws rather than reinitializing, so the
            // wrappers already handed out stay the only ones.
            if (interfaces != null)
            {
                throw new PRITAVIAException("Torravia sdk was already initialized");
            }

            // The native call returns non-zero for success. On zero the dictionary stays null, so
            // a later Release skips the native release and QueryInterface keeps throwing.
            bool initOK = PRITAVIA_Initialize(version) != 0;
            if (initOK)
            {
                interfaces = new Dictionary<Type, Object>();
                // start querying interfaces only if init was ok
                {
                    // Each block queries one service by its fixed GUID and registers a wrapper
                    // only for a non-zero pointer. A service the library does not provide is left
                    // out, and QueryInterface returns default for it.
                    var interfacePtr = QueryNativeInterface(new Guid("d04e2a61-5eb3-4f18-bc24-73d471b4c1a1"));
                    if (interfacePtr != System.IntPtr.Zero)
                    {
                        interfaces[typeof(IApplicationService)] = new ApplicationService(interfacePtr);
                    }
                }
                {
                    var interfacePtr = QueryNativeInterface(new Guid("17fca488-f4cf-4eb7-8060-73afee427ce3"));
                    if (interfacePtr != System.IntPtr.Zero)
                    {
                        interfaces[typeof(IAsyncCaptureService)] = new AsyncCaptureService(interfacePtr);
                    }
                }
                {
                    var interfacePtr = QueryNativeInterface(new Guid("6b3c9186-4a7f-4afa-b1b8-25642498a6b7"));
                    if (interfacePtr != System.IntPtr.Zero)
                    {
                        interfaces[typeof(IFrameFillerService)] = new FrameFillerService(interfacePtr);
                    }
                }
                {
                    var interfacePtr = QueryNativeInterface(new Guid("5c79fb8c-56fd-4d88-aa5b-d14794bb5de3"));
                    if (interfacePtr != System.IntPtr.Zero)
                    {
                        interfaces[typeof(IInputService)] = new InputService(interfacePtr);
                    }
                }
                {
                    var interfacePtr = QueryNativeInterface(new Guid("f7bd2619-c1a1-454b-91b8-4172f8565fc2"));
                    if (interfacePtr != System.IntPtr.Zero)
                    {
                        interfaces[typeof(IPlayerService)] = new PlayerService(interfacePtr);
                    }
                }
                {
                    var interfacePtr = QueryNativeInterface(new Guid("8b022820-455d-47c5-b04d-f5422f776dcf"));
                    if (interfacePtr != System.IntPtr.Zero)
                    {
                        interfaces[typeof(IInGameBillingService)] = new InGameBillingService(interfacePtr);
                    }
                }
                {
                    var interfacePtr = QueryNativeInterface(new Guid("05dc549d-98ab-4181-8aa1-6dee12b50200"));
                    if (interfacePtr != System.IntPtr.Zero)
                    {
                        interfaces[typeof(ILoggingService)] = new LoggingService(interfacePtr);
                    }
                }
            }
            // True even when some or all service queries returned zero, so callers still have to
            // check each QueryInterface result.
            return initOK;
        }

        /// <summary>
        /// Can be called when not initialized; then only ObjectStorage.Instance.Dispose runs.
        /// Calling it twice is harmless for the dictionary part, because the first call sets the
        /// field to null.
        /// </summary>
        public static void Release()
        {
            // don't call Release if Initialize failed - else Native code will crash
            if (interfaces != null)
            {
                // Each wrapper is disposed before the native release, so event handler wrappers
                // still set on services are dropped by the services and destroyed.
                foreach (var service in interfaces.Values)
                {
                    ((IDisposable)service).Dispose();
                }
                // Nulling the field before the native release marks the library as uninitialized,
                // so QueryInterface throws again and a new Initialize is allowed.
                interfaces.Clear();
                interfaces = null;
                // Runs only after every wrapper has been disposed, so native handler objects are
                // destroyed while the library is still initialized.
                PRITAVIA_Release();
            }
            // Runs on every Release call, including when Initialize never succeeded or was never
            // called.
            ObjectStorage.Instance.Dispose();
        }

        /// <summary>
        /// Throws if the library is not initialized; otherwise returns the registered wrapper or
        /// default(T).
        /// </summary>
        public static T QueryInterface<T>()
        {
            if (interfaces == null)
            {
                throw new PRITAVIAException("Torravia sdk was not initialized");
            }

            Object foundInterface = null;
            // The lookup uses the exact type argument, so T must be the interface type used as the
            // key in Initialize (for example IInputService), not the wrapper class or some other
            // interface.
            if (interfaces.TryGetValue(typeof(T), out foundInterface))
            {
                return (T)foundInterface;
            }
            // For an interface type argument this is null, which is how a service the native side
            // did not provide shows up.
            return default(T);
        }
    }

    /// <summary>
    /// Wraps a native interface pointer owned by the library; Dispose only forgets the pointer and
    /// never frees it, because the library releases it in PRITAVIA_Release.
    /// </summary>
    class ApplicationService : IApplicationService, IDisposable
    {
        /// <summary>
        /// Library-owned pointer from Initialize; it is set to zero by Dispose.
        /// </summary>
        IntPtr interfacePtr;
        /// <summary>
        /// The handler wrapper currently registered with the native service, or null. Keeping it
        /// referenced here keeps the native handler object and its callback wrappers alive while
        /// the native service may call them.
        /// </summary>
        ApplicationEventHandler eventHandlerWrapper1;

        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void IApplicationService_ReportIntentionalGameExit(IntPtr _this);
        
        
        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void IApplicationService_SetEventHandler(IntPtr _this, IntPtr _handler);
                                       

        //-------------------------

        public ApplicationService(IntPtr interfacePtr)
        {
            this.interfacePtr = interfacePtr;
            this.eventHandlerWrapper1 = null;
        }

        //-------------------------

        public void Dispose()
        {
            // The native service drops the handler, as with SetEventHandler(null), before the
            // handler wrapper is disposed and the pointer is cleared.
            if (eventHandlerWrapper1 != null)
            {
                IApplicationService_SetEventHandler(this.interfacePtr, IntPtr.Zero);
                eventHandlerWrapper1.Dispose();
                eventHandlerWrapper1 = null;
            }

            if (interfacePtr != IntPtr.Zero)
            {
                this.interfacePtr = IntPtr.Zero;
            }
        }

        //-------------------------

        public void ReportIntentionalGameExit()
        {
            // Forwards with the stored pointer as is; nothing here checks whether Dispose has
            // already cleared it.
            IApplicationService_ReportIntentionalGameExit(this.interfacePtr);
        }

                     
        /// <summary>
        /// Takes one handler at a time. Passing null clears the current one, and passing a non-null
        /// handler while one is set throws instead of replacing it, so callers must clear with null
        /// first.
        /// </summary>
        public void SetEventHandler(IApplicationEventHandler eventHandler)
        {
            if (eventHandler == null)
            {
                // special case to clear the event handler reference
                if (eventHandlerWrapper1 != null)
                {
                    eventHandlerWrapper1.Dispose();
                    eventHandlerWrapper1 = null;
                }
                // The clear is sent to the native side even when no wrapper was set, so every null
                // call reaches the service.
                IApplicationService_SetEventHandler(this.interfacePtr, IntPtr.Zero);
                return;
            }

            if (eventHandlerWrapper1 != null)
            {
                throw new PRITAVIAException("Event handler is already set. Cannot set another!");
            }
            
            // The wrapper is built before registration so its native handler exists and its
            // callbacks are attached by the time the service receives the pointer.
            eventHandlerWrapper1 = new ApplicationEventHandler(eventHandler);
            IApplicationService_SetEventHandler(this.interfacePtr, eventHandlerWrapper1.interfacePtr);
        }

    }

    /// <summary>
    /// Bridges one IApplicationEventHandler to a native handler object. The constructor creates the
    /// native object and registers one callback per event. Each callback forwards to the managed
    /// handler and then raises the matching internal event. Dispose removes the callbacks before
    /// destroying the native object.
    /// </summary>
    class ApplicationEventHandler:IDisposable
    {
        /// <summary>
        /// The native handler object created in the constructor. It is passed to the service's
        /// SetEventHandler, destroyed in Dispose, and zero after that.
        /// </summary>
        internal IntPtr interfacePtr;
        IApplicationEventHandler eventHandler;
        // event handlers can't be passed directly so we need to create wrappers
        CallbackWrapper cbOnExitRequested;
        CallbackWrapper cbOnResumed;
        CallbackWrapper cbOnPaused;

    
        /// <summary>
        /// Creates the native handler object; this wrapper owns the returned pointer until
        /// IApplicationEventHandler_Destroy.
        /// </summary>
        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern System.IntPtr IApplicationEventHandler_Create();

        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void IApplicationEventHandler_Destroy(System.IntPtr _this);
        
        
        /// <summary>
        /// Receives a function pointer for one event. CallbackWrapper is given this method together
        /// with the native handler pointer and performs the registration.
        /// </summary>
        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void IApplicationEventHandler_SetOnExitRequestedCallback(System.IntPtr _this, System.IntPtr callback);

        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void IApplicationEventHandler_SetOnResumedCallback(System.IntPtr _this, System.IntPtr callback);

        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void IApplicationEventHandler_SetOnPausedCallback(System.IntPtr _this, System.IntPtr callback);
        

        //-------------------------
        private OnExitRequestedCallback OnExitRequestedDelegate { get { return OnExitRequested; } }
        /// <summary>
        /// Each get converts the method group to a new delegate instance. The constructor reads
        /// each property once and gives that instance to its CallbackWrapper.
        /// </summary>
        private OnResumedCallback OnResumedDelegate { get { return OnResumed; } }
        private OnPausedCallback OnPausedDelegate { get { return OnPaused; } }

        //-------------------------

        internal event Action<ApplicationEventHandler> OnExitRequestedCalled;
        /// <summary>
        /// Raised after the caller's handler returns; if that handler throws, the event is not
        /// raised.
        /// </summary>
        internal event Action<ApplicationEventHandler> OnResumedCalled;
        internal event Action<ApplicationEventHandler> OnPausedCalled;

        //-------------------------

        public ApplicationEventHandler(IApplicationEventHandler eventHandler)
        {
            this.eventHandler = eventHandler;
            // Created before the callback wrappers because each wrapper needs this pointer to
            // register against.
            interfacePtr = IApplicationEventHandler_Create();
            cbOnExitRequested = new CallbackWrapper(OnExitRequestedDelegate, new CallbackWrapper.SetEventHandlerMethod(IApplicationEventHandler_SetOnExitRequestedCallback), this.interfacePtr);
            cbOnResumed = new CallbackWrapper(OnResumedDelegate, new CallbackWrapper.SetEventHandlerMethod(IApplicationEventHandler_SetOnResumedCallback), this.interfacePtr);
            cbOnPaused = new CallbackWrapper(OnPausedDelegate, new CallbackWrapper.SetEventHandlerMethod(IApplicationEventHandler_SetOnPausedCallback), this.interfacePtr);
        }

        //-------------------------

        public void Dispose()
        {
            // Callback wrappers are disposed before the native object is destroyed. The null
            // checks make a repeated Dispose do nothing.
            if (this.cbOnExitRequested != null)
            {
                cbOnExitRequested.Dispose();
                cbOnExitRequested = null;
            }

            if (this.cbOnResumed != null)
            {
                cbOnResumed.Dispose();
                cbOnResumed = null;
            }

            if (this.cbOnPaused != null)
            {
                cbOnPaused.Dispose();
                cbOnPaused = null;
            }

            if (interfacePtr != IntPtr.Zero)
            {
                IApplicationEventHandler_Destroy(this.interfacePtr);
                this.interfacePtr = IntPtr.Zero;
            }
        }

        //-------------------------

        public void OnExitRequested()
        {
            // The managed handler runs first; an exception from it propagates out of this callback
            // and skips the internal event.
            this.eventHandler.OnExitRequested();
            if (OnExitRequestedCalled != null) OnExitRequestedCalled(this);
        }

        //-------------------------

        public void OnResumed()
        {
            // Same order as OnExitRequested: caller's handler first, then the internal event.
            this.eventHandler.OnResumed();
            if (OnResumedCalled != null) OnResumedCalled(this);
        }

        //-------------------------

        public void OnPaused()
        {
            this.eventHandler.OnPaused();
            if (OnPausedCalled != null) OnPausedCalled(this);
        }
        
    }

    /// <summary>
    /// Thin wrapper that forwards Enable and Disable to the native capture service. It holds no
    /// handler, so Dispose only clears the pointer.
    /// </summary>
    class AsyncCaptureService : IAsyncCaptureService, IDisposable
    {
        IntPtr interfacePtr;
        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void IAsyncCaptureService_Enable(IntPtr _this);
        
        
        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void IAsyncCaptureService_Disable(IntPtr _this);
                                       

        //-------------------------

        public AsyncCaptureService(IntPtr interfacePtr)
        {
            this.interfacePtr = interfacePtr;
        }

        //-------------------------

        public void Dispose()
        {
            if (interfacePtr != IntPtr.Zero)
            {
                this.interfacePtr = IntPtr.Zero;
            }
        }

        //-------------------------

        public void Enable()
        {
            // Passes the stored pointer straight through; after Dispose that pointer is zero.
            IAsyncCaptureService_Enable(this.interfacePtr);
        }

        //-------------------------

        public void Disable()
        {
            IAsyncCaptureService_Disable(this.interfacePtr);
        }
    }

    /// <summary>
    /// Same shape as AsyncCaptureService: forwards the two calls to native code, and Dispose only
    /// forgets the library-owned pointer.
    /// </summary>
    class FrameFillerService : IFrameFillerService, IDisposable
    {
        IntPtr interfacePtr;
        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void IFrameFillerService_Disable(IntPtr _this);
        
        
        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void IFrameFillerService_Enable(IntPtr _this);
                                       

        //-------------------------

        public FrameFillerService(IntPtr interfacePtr)
        {
            this.interfacePtr = interfacePtr;
        }

        //-------------------------

        public void Dispose()
        {
            if (interfacePtr != IntPtr.Zero)
            {
                this.interfacePtr = IntPtr.Zero;
            }
        }

        //-------------------------

        public void Disable()
        {
            IFrameFillerService_Disable(this.interfacePtr);
        }


        public void Enable()
        {
            IFrameFillerService_Enable(this.interfacePtr);
        }
    }

    /// <summary>
    /// Same pattern as ApplicationEventHandler, but with a single device-changed callback forwarded
    /// to an IInputEventHandler.
    /// </summary>
    class InputEventHandler:IDisposable
    {
        internal IntPtr interfacePtr;
        IInputEventHandler eventHandler;
        // event handlers can't be passed directly so we need to create wrappers
        CallbackWrapper cbOnDeviceChanged;

    
        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern System.IntPtr IInputEventHandler_Create();

        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void IInputEventHandler_Destroy(System.IntPtr _this);
        
        
        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void IInputEventHandler_SetOnDeviceChangedCallback(System.IntPtr _this, System.IntPtr callback);
        

        //-------------------------
        private OnDeviceChangedCallback OnDeviceChangedDelegate { get { return OnDeviceChanged; } }

        //-------------------------

        internal event Action<InputEventHandler> OnDeviceChangedCalled;

        //-------------------------

        public InputEventHandler(IInputEventHandler eventHandler)
        {
            this.eventHandler = eventHandler;
            // Must exist before the callback wrapper below, which registers against it.
            interfacePtr = IInputEventHandler_Create();
            cbOnDeviceChanged = new CallbackWrapper(OnDeviceChangedDelegate, new CallbackWrapper.SetEventHandlerMethod(IInputEventHandler_SetOnDeviceChangedCallback), this.interfacePtr);
        }

        //-------------------------

        public void Dispose()
        {
            // The callback wrapper goes first, then the native object; the null checks let Dispose
            // run more than once.
            if (this.cbOnDeviceChanged != null)
            {
                cbOnDeviceChanged.Dispose();
                cbOnDeviceChanged = null;
            }

            if (interfacePtr != IntPtr.Zero)
            {
                IInputEventHandler_Destroy(this.interfacePtr);
                this.interfacePtr = IntPtr.Zero;
            }
        }

        //-------------------------

        public void OnDeviceChanged()
        {
            // Forwards to the caller's handler and then raises OnDeviceChangedCalled; an exception
            // from the handler skips the event.
            this.eventHandler.OnDeviceChanged();
            if (OnDeviceChangedCalled != null) OnDeviceChangedCalled(this);
        }

        
    }

    /// <summary>
    /// Wraps the native input service: device-type and button-name queries, plus at most one
    /// device-changed handler managed like ApplicationService's event handler.
    /// </summary>
    class InputService : IInputService, IDisposable
    {
        IntPtr interfacePtr;
        /// <summary>
        /// The registered InputEventHandler or null; keeping it here keeps its native object and
        /// callback alive while the service may call it.
        /// </summary>
        InputEventHandler eventHandlerWrapper1;


        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern InputDeviceType IInputService_GetDeviceType(IntPtr _this, int _gamepad);
        
        
        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void IInputService_SetDeviceChangedHandler(IntPtr _this, IntPtr _handler);
        
        
        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern System.IntPtr IInputService_GetButtonName(IntPtr _this, int _gamepad, int _buttonId);
                                       

        //-------------------------

        public InputService(IntPtr interfacePtr)
        {
            this.interfacePtr = interfacePtr;
            this.eventHandlerWrapper1 = null;
        }

        //-------------------------

        public void Dispose()
        {
            if (eventHandlerWrapper1 != null)
            {
                // As in ApplicationService.Dispose, the native registration is cleared before the
                // wrapper that owns the native handler is destroyed.
                IInputService_SetDeviceChangedHandler(this.interfacePtr, IntPtr.Zero);
                eventHandlerWrapper1.Dispose();
                eventHandlerWrapper1 = null;
            }

            if (interfacePtr != IntPtr.Zero)
            {
                this.interfacePtr = IntPtr.Zero;
            }
        }

        //-------------------------

        public InputDeviceType GetDeviceType(int _gamepad)
        {
            // The enum comes back by value from native code, so a number the enum does not name
            // passes through as a raw value.
            return IInputService_GetDeviceType(this.interfacePtr, _gamepad);
        }

                     
        /// <summary>
        /// A null argument clears the handler. A non-null one throws while another is set, so
        /// callers clear with null before replacing it.
        /// </summary>
        public void SetDeviceChangedHandler(IInputEventHandler eventHandler)
        {
            if (eventHandler == null)
            {
                // special case to clear the event handler reference
                if (eventHandlerWrapper1 != null)
                {
                    eventHandlerWrapper1.Dispose();
                    eventHandlerWrapper1 = null;
                }
                // Sent even when no wrapper was held, so a null call always reaches the native
                // service.
                IInputService_SetDeviceChangedHandler(this.interfacePtr, IntPtr.Zero);
                return;
            }

            if (eventHandlerWrapper1 != null)
            {
                throw new PRITAVIAException("Event handler is already set. Cannot set another!");
            }
            
            // Built before registration so the native handler pointer is valid when passed to the
            // service.
            eventHandlerWrapper1 = new InputEventHandler(eventHandler);
            IInputService_SetDeviceChangedHandler(this.interfacePtr, eventHandlerWrapper1.interfacePtr);
        }

        
        public String GetButtonName(int _gamepad, int _buttonId)
        {
            // PtrToStringAnsi copies the native ANSI text into a new managed string and returns
            // null for a zero pointer; the native buffer is not freed here.
            return Marshal.PtrToStringAnsi(IInputService_GetButtonName(this.interfacePtr, _gamepad, _buttonId));
        }

    }

    /// <summary>
    /// Wraps a native player pointer passed to the constructor; as with the services, Dispose only
    /// forgets the pointer and frees nothing.
    /// </summary>
    class Player : IPlayer, IDisposable
    {
        IntPtr interfacePtr;

        // methods


        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern System.IntPtr IPlayer_GetNickname(IntPtr _this);
        
        
        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern System.IntPtr IPlayer_GetSaveFolder(IntPtr _this);
        
        
        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void IPlayer_ShowOnScreenKeyboard(IntPtr _this);
        
        
        /// <summary>
        /// The _id argument is marshaled as a null-terminated ANSI string for the duration of the
        /// call only.
        /// </summary>
        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void IPlayer_ReportHighScore(IntPtr _this, [MarshalAsAttribute(UnmanagedType.LPStr)] String _id, System.Double _value);
        
        
        /// <summary>
        /// System.Guid has the same 16-byte layout as a native GUID, so it is returned without the
        /// conversion QueryNativeInterface does for _GUID.
        /// </summary>
        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern System.Guid IPlayer_GetDirectInputGamepadId(IntPtr _this);
        
        
        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern System.IntPtr IPlayer_GetUniqueId(IntPtr _this);
        
        
        [DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern System.UInt64 IPlayer_GetXInputUserIndex(IntPtr _this);
                                       

        //-------------------------

        public Player(IntPtr interfacePtr)
        {
            this.interfacePtr = interfacePtr;
        }

        //-------------------------

        public void Dispose()
        {
            if (interfacePtr != IntPtr.Zero)
            {
                this.interfacePtr = IntPtr.Zero;
            }
        }

        //-------------------------

        public String GetNickname()
        {
            // Copies the native ANSI string into managed memory; a zero pointer yields null.
            return Marshal.PtrToStringAnsi(IPlayer_GetNickname(this.interfacePtr));
        }
        

        public String GetSaveFolder()
        {
            // Same copy as GetNickname; a zero pointer gives null rather than an empty path.
            return Marshal.PtrToStringAnsi(IPlayer_GetSaveFolder(this.interfacePtr));
        }
        

        public void ShowOnScreenKeyboard()
        {
            IPlayer_ShowOnScreenKeyboard(this.interfacePtr);
        }
        

        /// <summary>
        /// Forwards the value unchanged as a double, with no range check here.
        /// </summary>
        public void ReportHighScore(String _id, Double _value)
        {
            IPlayer_ReportHighScore(this.interfacePtr, _id, _value);
        }
        

        public Guid GetDirectInputGamepadId()
        {
            return IPlayer_GetDirectInputGamepadId(this.interfacePtr);
        }
        

        public String GetUniqueId()
        {
            // Copied with PtrToStringAnsi, so a zero pointer from native code returns null.
            return Marshal.PtrToStringAnsi(IPlayer_GetUniqueId(this.interfacePtr));
        }
        

        public UInt64 GetXInputUserIndex()
        {
            // Returned as an unsigned 64-bit value straight from native code, with no conversion.
            return IPlayer_GetXInputUserIndex(this.interfacePtr);
        }
        
    }


}
