using NetJI;
using System;
using System.Runtime.InteropServices;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// Subclass and implement statusChanged; Java status events arrive through a native callback.
    /// </summary>
    public abstract class StatusListener : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _NativeStatusListener0;

        /// <summary>
        /// Native function callback implementation
        /// </summary>
        /// <param name="env">Java Environment Interface Pointer</param>
        /// <param name="obj">the object calling the native method</param>
        /// <param name="javaEvent">the java object being passed</param>
        /// <param name="peerPtr">the pointer to the C# object instance</param>
        private static void nativeCall(IntPtr env, IntPtr obj, IntPtr javaEvent, IntPtr peerPtr)
        {
            // Global reference keeps the event alive past this call; the local one is freed at
            // once.
            var evtJNI_a = JNI.newGlobalRef(javaEvent);
            JNI.deleteLocalRef(javaEvent);
            StatusEvent evt_a = new StatusEvent(evtJNI_a);
            // Recovers the managed listener from the pointer set during construction.
            var handle = GCHandle.FromIntPtr(peerPtr);
            var peer = (StatusListener)handle.Target;
            peer.statusChanged(evt_a);
        }

        /// <summary>
        /// Static field keeps the delegate alive as long as Java can call it.
        /// </summary>
        public static NativeCallbackDelegate cb;

        public static JVoidMethod setPeer;

        static StatusListener() {
            classRef = JClass.forName("smx/tracker/event/NativeStatusListener");
            _NativeStatusListener0 = new JConstructor(classRef, "()V");
        }

        private void setupNativeCallback()
        {
            // Native registration is done once, by the first StatusListener.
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
                // Passed as Int64 to match the (J)V descriptor.
                setPeer.callVoid(this, new object[] { (Int64)GCHandle.ToIntPtr(handle) });
            }
        }
        public abstract void statusChanged(StatusEvent evt);
        public StatusListener() : base(_NativeStatusListener0, new object[] { })
        {
            setupNativeCallback();
        }
    }
}
