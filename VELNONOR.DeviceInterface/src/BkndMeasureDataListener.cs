using NetJI;
using System;
using System.Runtime.InteropServices;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// Subclass and implement dataAvailable for background measurement events, delivered through a
    /// native callback.
    /// </summary>
    public abstract class BkndMeasureDataListener : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _NativeBkndMeasureDataListener0;

        /// <summary>
        /// Native function callback implementation
        /// </summary>
        /// <param name="env">Java Environment Interface Pointer</param>
        /// <param name="obj">the object calling the native method</param>
        /// <param name="javaEvent">the java object being passed</param>
        /// <param name="peerPtr">the pointer to the C# object instance</param>
        private static void nativeCall(IntPtr env, IntPtr obj, IntPtr javaEvent, IntPtr peerPtr)
        {
            // Event is kept as a global reference beyond this call, and the local reference is
            // freed right away.
            var evtJNI_a = JNI.newGlobalRef(javaEvent);
            JNI.deleteLocalRef(javaEvent);
            BkndMeasureDataEvent evt_a = new BkndMeasureDataEvent(evtJNI_a);
            // Maps the pointer back to the BkndMeasureDataListener set at construction.
            var handle = GCHandle.FromIntPtr(peerPtr);
            var peer = (BkndMeasureDataListener)handle.Target;
            peer.dataAvailable(evt_a);
        }

        /// <summary>
        /// Static so the delegate is never collected while Java holds the registration.
        /// </summary>
        public static NativeCallbackDelegate cb;

        public static JVoidMethod setPeer;

        static BkndMeasureDataListener() {
            classRef = JClass.forName("smx/tracker/event/NativeBkndMeasureDataListener");
            _NativeBkndMeasureDataListener0 = new JConstructor(classRef, "()V");
        }

        private void setupNativeCallback()
        {
            // Registration happens once, when the first instance of this class is built.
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
                // The handle crosses JNI as Int64, matching the (J)V descriptor.
                setPeer.callVoid(this, new object[] { (Int64)GCHandle.ToIntPtr(handle) });
            }
        }
        public abstract void dataAvailable(BkndMeasureDataEvent evt);
        public BkndMeasureDataListener() : base(_NativeBkndMeasureDataListener0, new object[] { })
        {
            setupNativeCallback();
        }
    }
}
