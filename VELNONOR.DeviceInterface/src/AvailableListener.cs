/*
 * Connects a Java NativeAvailableListener to C# code so that subclasses are told of availability
 * changes. Each new instance creates its Java peer, makes sure the shared native handler is
 * registered, and stores its own handle in the peer so incoming events reach availabilityChanged.
 */
using System;
namespace VELNONOR.DeviceInterface{
	public abstract class AvailableListener : JObject {
		private static readonly JClass classRef;
		private static readonly JConstructor _NativeAvailableListener0;
		public static NativeCallbackDelegate cb;
		public static JVoidMethod setPeer;
		static AvailableListener ()
		{
			classRef = JClass.forName("smx/tracker/event/NativeAvailableListener");
			_NativeAvailableListener0 = new JConstructor(classRef,"()V");
		}
		static void nativeCall(IntPtr env, IntPtr obj, IntPtr javaEvent, IntPtr peerPtr)
		{
			var wrappedEvent = JNI.newGlobalRef(javaEvent);
			JNI.deleteLocalRef(javaEvent);
			var e = new global::VELNONOR.DeviceInterface.AvailableEvent(wrappedEvent);
			// Recovers the listener from the handle stored by setupNativeCallback. The cast holds
			// because only this class stores handles in its Java peers.
			var peer = (AvailableListener)System.Runtime.InteropServices.GCHandle.FromIntPtr(peerPtr).Target;
			peer.availabilityChanged(e);
		}
		void setupNativeCallback()
		{
			// cb and setPeer are static, so registration and method lookup happen only for the
			// first instance. Later instances only pass their own handle.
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
				setPeer.callVoid(this, (long)System.Runtime.InteropServices.GCHandle.ToIntPtr(h));
			}
		}
		public AvailableListener() : base(_NativeAvailableListener0)
		{
			setupNativeCallback();
		}

		public abstract void availabilityChanged (AvailableEvent evt);

	}
}
