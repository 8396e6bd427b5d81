/*
 * Declares a version constant, ordered severity levels and stdcall delegate signatures that
 * unmanaged code can invoke as callbacks, passing player and purchase data as raw pointers.
 */
using System;
using System.Runtime.InteropServices;


namespace PRITAVIA {
    public static class Version {
        public const int Value = 1;
    }

    /// <summary>
    /// Values rise with seriousness, so levels can be compared numerically.
    /// </summary>
    public enum Severity {
        Message = 0,
        Warning = 1,
        Error = 2,
    };

    /// <summary>
    /// StdCall must match the convention the unmanaged caller uses when it calls these function
    /// pointers.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate void OnPausedCallback();

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate void OnResumedCallback();

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate void OnExitRequestedCallback();
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate void OnDeviceChangedCallback();
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate void OnPlayerConnectedCallback(IntPtr _player);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate void OnPlayerDisconnectedCallback(IntPtr _player);


    /// <summary>
    /// The result arrives as an unmanaged pointer that these declarations do not decode.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate void OnPurchaseFinishedCallback(IntPtr _result);

}
