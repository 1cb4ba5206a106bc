using NetJI;
using System;
using System.Runtime.InteropServices;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// Subclass and implement connectionChanged; Java connect events arrive through a native
    /// callback.
    /// </summary>
    public abstract class ConnectListener : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _NativeConnectListener0;

        /// <summary>
        /// Native function callback implementation
        /// </summary>
        /// <param name="env">Java Environment Interface Pointer</param>
        /// <param name="obj">the object calling the native method</param>
        /// <param name="javaEvent">the java object being passed</param>
        /// <param name="peerPtr">the pointer to the C# object instance</param>
        private static void nativeCall(IntPtr env, IntPtr obj, IntPtr javaEvent, IntPtr peerPtr)
        {
            // The global reference lets the event outlive the callback; the local one is freed at
            // once.
            var evtJNI_a = JNI.newGlobalRef(javaEvent);
            JNI.deleteLocalRef(javaEvent);
            ConnectEvent evt_a = new ConnectEvent(evtJNI_a);
            // Resolves the managed listener from the pointer stored in the Java peer.
            var handle = GCHandle.FromIntPtr(peerPtr);
            var peer = (ConnectListener)handle.Target;
            peer.connectionChanged(evt_a);
        }

        /// <summary>
        /// Static reference keeps the delegate alive while Java may still call it.
        /// </summary>
        public static NativeCallbackDelegate cb;

        public static JVoidMethod setPeer;

        static ConnectListener() {
            classRef = JClass.forName("smx/tracker/event/NativeConnectListener");
            _NativeConnectListener0 = new JConstructor(classRef, "()V");
        }

        private void setupNativeCallback()
        {
            // Registers the native method only for the first ConnectListener.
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
                // Cast to Int64 to match the (J)V descriptor of setPeerPtr.
                setPeer.callVoid(this, new object[] { (Int64)GCHandle.ToIntPtr(handle) });
            }
        }
        public abstract void connectionChanged(ConnectEvent evt);
        public ConnectListener() : base(_NativeConnectListener0, new object[] { })
        {
            setupNativeCallback();
        }
    }
}
