using NetJI;
using System;
using System.Runtime.InteropServices;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// Subclass and implement diagnosticReported; Java diagnostic events arrive through a native
    /// callback.
    /// </summary>
    public abstract class DiagnosticListener : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _NativeDiagnosticListener0;

        /// <summary>
        /// Native function callback implementation
        /// </summary>
        /// <param name="env">Java Environment Interface Pointer</param>
        /// <param name="obj">the object calling the native method</param>
        /// <param name="javaEvent">the java object being passed</param>
        /// <param name="peerPtr">the pointer to the C# object instance</param>
        private static void nativeCall(IntPtr env, IntPtr obj, IntPtr javaEvent, IntPtr peerPtr)
        {
            // A global reference keeps the event usable after return; the local reference is then
            // deleted.
            var evtJNI_a = JNI.newGlobalRef(javaEvent);
            JNI.deleteLocalRef(javaEvent);
            DiagnosticEvent evt_a = new DiagnosticEvent(evtJNI_a);
            // Looks up the listener from the GCHandle pointer given to the Java peer.
            var handle = GCHandle.FromIntPtr(peerPtr);
            var peer = (DiagnosticListener)handle.Target;
            peer.diagnosticReported(evt_a);
        }

        /// <summary>
        /// Static reference stops the delegate being collected while Java may call it.
        /// </summary>
        public static NativeCallbackDelegate cb;

        public static JVoidMethod setPeer;

        static DiagnosticListener() {
            classRef = JClass.forName("smx/tracker/event/NativeDiagnosticListener");
            _NativeDiagnosticListener0 = new JConstructor(classRef, "()V");
        }

        private void setupNativeCallback()
        {
            // Only the first DiagnosticListener registers the native method.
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
                // Int64 matches the Java long parameter of setPeerPtr.
                setPeer.callVoid(this, new object[] { (Int64)GCHandle.ToIntPtr(handle) });
            }
        }
        public abstract void diagnosticReported(DiagnosticEvent evt);
        public DiagnosticListener() : base(_NativeDiagnosticListener0, new object[] { })
        {
            setupNativeCallback();
        }
    }
}
