using NetJI;
using System;
using System.Runtime.InteropServices;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// Subclass and implement stateChanged; the Java peer forwards busy events through a registered
    /// native method.
    /// </summary>
    public abstract class BusyListener : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _NativeBusyListener0;

        /// <summary>
        /// Native function callback implementation
        /// </summary>
        /// <param name="env">Java Environment Interface Pointer</param>
        /// <param name="obj">the object calling the native method</param>
        /// <param name="javaEvent">the java object being passed</param>
        /// <param name="peerPtr">the pointer to the C# object instance</param>
        private static void nativeCall(IntPtr env, IntPtr obj, IntPtr javaEvent, IntPtr peerPtr)
        {
            // The global reference keeps the event valid after the native call returns; the local
            // one is then released.
            var evtJNI_a = JNI.newGlobalRef(javaEvent);
            JNI.deleteLocalRef(javaEvent);
            BusyEvent evt_a = new BusyEvent(evtJNI_a);
            // Rebuilds the managed listener from the pointer set in setupNativeCallback.
            var handle = GCHandle.FromIntPtr(peerPtr);
            var peer = (BusyListener)handle.Target;
            peer.stateChanged(evt_a);
        }

        /// <summary>
        /// Static so the delegate stays reachable; if collected, Java would call freed code.
        /// </summary>
        public static NativeCallbackDelegate cb;

        public static JVoidMethod setPeer;

        static BusyListener() {
            classRef = JClass.forName("smx/tracker/event/NativeBusyListener");
            _NativeBusyListener0 = new JConstructor(classRef, "()V");
        }

        private void setupNativeCallback()
        {
            // Registration happens once per class, on the first listener constructed.
            if (cb == null)
            {
                cb = new NativeCallbackDelegate(nativeCall);
                // Register the native method with the JNI  Environment
                JNI.registerNatives(classRef.handle, "nativeEventHandler", "(Ljava/util/EventObject;J)V", cb);
            }
            if(setPeer == null)
            {
                setPeer = new JVoidMethod(classRef, "setPeerPtr", "(J)V", false);
            }
            if(setPeer != null)
            {
                // Pass us to the java object via its pointer reference
                var handle = GCHandle.Alloc(this);
                // The pointer crosses JNI as a long, matching the (J)V descriptor.
                setPeer.callVoid(this, new object[] { (Int64)GCHandle.ToIntPtr(handle) });
            }
        }
        public abstract void stateChanged(BusyEvent evt);
        public BusyListener() : base(_NativeBusyListener0, new object[] { })
        {
            setupNativeCallback();
        }
    }
}
