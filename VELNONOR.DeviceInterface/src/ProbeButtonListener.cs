/*
 * Passes probe button events from a Java NativeProbeButtonListener to a C# subclass through
 * buttonStatusChanged. Creating a listener builds the Java peer, registers the static nativeCall
 * handler on first use, and gives the peer a handle to this object so each callback finds its
 * listener.
 */
using System;
namespace VELNONOR.DeviceInterface{
	public abstract class ProbeButtonListener : JObject {
		private static readonly JClass classRef;
		private static readonly JConstructor _NativeProbeButtonListener0;
		public static NativeCallbackDelegate cb;
		public static JVoidMethod setPeer;
		static ProbeButtonListener ()
		{
			classRef = JClass.forName("smx/tracker/event/NativeProbeButtonListener");
			_NativeProbeButtonListener0 = new JConstructor(classRef,"()V");
		}
		static void nativeCall(IntPtr env, IntPtr obj, IntPtr javaEvent, IntPtr peerPtr)
		{
			var wrappedEvent = JNI.newGlobalRef(javaEvent);
			JNI.deleteLocalRef(javaEvent);
			var e = new global::VELNONOR.DeviceInterface.ProbeButtonEvent(wrappedEvent);
			var peer = (ProbeButtonListener)System.Runtime.InteropServices.GCHandle.FromIntPtr(peerPtr).Target;
			// The event is wrapped before the listener lookup, so the subclass receives an object
			// that stays valid after this call returns.
			peer.buttonStatusChanged(e);
		}
		void setupNativeCallback()
		{
			if (cb == null)
			{
				cb = new NativeCallbackDelegate(nativeCall);
				JNI.registerNatives(
						classRef.handle,
						"nativeEventHandler",
						"(Ljava/util/EventObject;J)V",
						cb);
			}
			if (setPeer == null)
			{
				setPeer = new JVoidMethod(classRef, "setPeerPtr", "(J)V", false);
			}
			if (setPeer != null)
			{
				var h = System.Runtime.InteropServices.GCHandle.Alloc(this);
				// The handle is sent to Java as a long so the Java object can send it back with
				// every event.
				setPeer.callVoid(this, (long)System.Runtime.InteropServices.GCHandle.ToIntPtr(h));
			}
		}
		public ProbeButtonListener() : base(_NativeProbeButtonListener0)
		{
			setupNativeCallback();
		}
		public abstract void buttonStatusChanged (ProbeButtonEvent evt);
	}
}
