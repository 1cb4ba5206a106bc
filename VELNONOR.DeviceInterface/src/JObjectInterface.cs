using System;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// Contract for managed wrappers that expose a native object handle to native calls.
    /// </summary>
    internal interface JObjectInterface
    {
        /// <summary>
        /// Raw native pointer; only as valid as the native object it refers to.
        /// </summary>
        IntPtr handle { get; }
    } // JObjectInterface

    // This is a delegate that is used by the native libraries to talk to the DeviceInterface framework.
    public delegate void NativeCallbackDelegate(IntPtr env, IntPtr obj, IntPtr peerPtr, IntPtr javaEvent);
} // Namespace
