/*
 * Lets C# code receive video data events from a Java listener object. The first instance registers
 * a static delegate as the Java class's native nativeEventHandler and looks up setPeerPtr. Each
 * instance then hands Java a GCHandle pointer to itself, which Java passes back as peerPtr so
 * nativeCall can route each event to that instance's dataAvailable.
 */
using System;

namespace VELNONOR.DeviceInterface
{
    public abstract class VideoDataListener : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _NativeVideoDataListener0;
        /// <summary>
        /// Held in a static field so the delegate given to native code stays reachable while Java
        /// can still call it.
        /// </summary>
        public static NativeCallbackDelegate cb = null;
        public static JVoidMethod setPeer = null;

        public abstract void dataAvailable(VideoDataEvent evt);

        static VideoDataListener() 
        {
            classRef = JClass.forName("smx/tracker/event/NativeVideoDataListener");
            _NativeVideoDataListener0 = new JConstructor(classRef, "()V");
        }
        
        
        private static void nativeCall(IntPtr env, IntPtr obj, IntPtr peerPtr, IntPtr javaEvent)
        {
            // The incoming reference is local and valid only during this callback; promoting it to
            // a global one lets the wrapped event outlive the call.
            IntPtr globalReferenceToJavaEvent = JNI.newGlobalRef(javaEvent);
            JNI.deleteLocalRef(javaEvent);
            VideoDataEvent jniEvent = new VideoDataEvent(globalReferenceToJavaEvent);
            VideoDataListener listener = (VideoDataListener) System.Runtime.InteropServices.GCHandle.FromIntPtr(peerPtr).Target;
            listener.dataAvailable(jniEvent);
        }
        
        private void setupNativeCallback() 
        {
            if(cb == null) 
            {
                cb = new NativeCallbackDelegate(nativeCall);
                JNI.registerNatives(classRef.handle, "nativeEventHandler", "(JLjava/util/EventObject;)V", cb);
            }
            if(setPeer == null) 
            {
                setPeer = new JVoidMethod(classRef, "setPeerPtr", "(J)V", false);
            }
            if(setPeer != null) 
            {
                // The handle is never freed here, so the listener stays reachable for as long as
                // the process runs; it goes as a long so that 64-bit pointers fit.
                IntPtr jniPtrToListener = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(this));
                setPeer.callVoid(this, new object[]{(long)jniPtrToListener});
            }
        }

        public VideoDataListener() : base(_NativeVideoDataListener0, new object[]{})
        {
            // Runs after the base constructor has created the Java peer, so setPeerPtr has an
            // object to be called on.
            setupNativeCallback();
        }
    }
}
