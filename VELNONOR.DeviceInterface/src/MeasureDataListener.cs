using NetJI;
using System;
using System.Runtime.InteropServices;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// Subclass and implement dataAvailable; measurement data events arrive through a registered
    /// native method.
    /// </summary>
    public abstract class MeasureDataListener : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _NativeMeasureDataListener0;

        /// <summary>
        /// Native function callback implementation
        /// </summary>
        /// <param name="env">Java Environment Interface Pointer</param>
        /// <param name="obj">the object calling the native method</param>
        /// <param name="javaEvent">the java object being passed</param>
        /// <param name="peerPtr">the pointer to the C# object instance</param>
        private static void nativeCall(IntPtr env, IntPtr obj, IntPtr javaEvent, IntPtr peerPtr)
        {
            // Make a global reference so the event stays valid after return, then free the local
            // one.
            var evtJNI_a = JNI.newGlobalRef(javaEvent);
            JNI.deleteLocalRef(javaEvent);
            MeasureDataEvent evt_a = new MeasureDataEvent(evtJNI_a);
            // The pointer is the GCHandle created for this listener in setupNativeCallback.
            var handle = GCHandle.FromIntPtr(peerPtr);
            var peer = (MeasureDataListener)handle.Target;
            peer.dataAvailable(evt_a);
        }

        /// <summary>
        /// Static field prevents the garbage collector from reclaiming the delegate Java calls
        /// into.
        /// </summary>
        public static NativeCallbackDelegate cb;

        public static JVoidMethod setPeer;

        static MeasureDataListener() {
            classRef = JClass.forName("smx/tracker/event/NativeMeasureDataListener");
            _NativeMeasureDataListener0 = new JConstructor(classRef, "()V");
        }

        private void setupNativeCallback()
        {
            // Only the first listener registers the native method for this class.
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
                // Passed as a long to fit the Java setPeerPtr signature.
                setPeer.callVoid(this, new object[] { (Int64)GCHandle.ToIntPtr(handle) });
            }
        }
        public abstract void dataAvailable(MeasureDataEvent evt);
        public MeasureDataListener() : base(_NativeMeasureDataListener0, new object[] { })
        {
            setupNativeCallback();
        }
    }
}
