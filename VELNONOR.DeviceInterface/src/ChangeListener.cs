using NetJI;
using System;
using System.Runtime.InteropServices;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// Subclass and implement changeOccurred; Java change events reach it through a native
    /// callback.
    /// </summary>
    public abstract class ChangeListener : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _NativeChangeListener0;

        /// <summary>
        /// Native function callback implementation
        /// </summary>
        /// <param name="env">Java Environment Interface Pointer</param>
        /// <param name="obj">the object calling the native method</param>
        /// <param name="javaEvent">the java object being passed</param>
        /// <param name="peerPtr">the pointer to the C# object instance</param>
        private static void nativeCall(IntPtr env, IntPtr obj, IntPtr javaEvent, IntPtr peerPtr)
        {
            // Promote to a global reference so the event outlives this native frame, then drop the
            // local one.
            var evtJNI_a = JNI.newGlobalRef(javaEvent);
            JNI.deleteLocalRef(javaEvent);
            ChangeEvent evt_a = new ChangeEvent(evtJNI_a);
            // Recovers the listener from the GCHandle pointer handed to Java at construction.
            var handle = GCHandle.FromIntPtr(peerPtr);
            var peer = (ChangeListener)handle.Target;
            peer.changeOccurred(evt_a);
        }

        /// <summary>
        /// Held in a static field so the garbage collector cannot reclaim the delegate Java calls.
        /// </summary>
        public static NativeCallbackDelegate cb;

        public static JVoidMethod setPeer;

        static ChangeListener() {
            classRef = JClass.forName("smx/tracker/event/NativeChangeListener");
            _NativeChangeListener0 = new JConstructor(classRef, "()V");
        }

        private void setupNativeCallback()
        {
            // Native registration runs only once, by the first ChangeListener created.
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
                // Passed as Int64 to match the Java long parameter.
                setPeer.callVoid(this, new object[] { (Int64)GCHandle.ToIntPtr(handle) });
            }
        }
        public abstract void changeOccurred(ChangeEvent evt);
        public ChangeListener() : base(_NativeChangeListener0, new object[] { })
        {
            setupNativeCallback();
        }
    }
}
