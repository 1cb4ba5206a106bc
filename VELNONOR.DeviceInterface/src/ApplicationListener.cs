/*
 * Routes application state events from a Java NativeApplicationListener to a C# subclass. The
 * constructor builds the Java peer and registers nativeCall on the Java class, once for all
 * instances. It then stores a handle to this instance in the peer, which nativeCall uses to reach
 * stateChanged.
 */
using System;
namespace VELNONOR.DeviceInterface{
	public abstract class ApplicationListener : JObject {
		private static readonly JClass classRef;
		private static readonly JConstructor _NativeApplicationListener0;
		public static NativeCallbackDelegate cb;
		public static JVoidMethod setPeer;
		static ApplicationListener ()
		{
			classRef = JClass.forName("smx/tracker/event/NativeApplicationListener");
			_NativeApplicationListener0 = new JConstructor(classRef,"()V");
		}
		static void nativeCall(IntPtr env, IntPtr obj, IntPtr javaEvent, IntPtr peerPtr)
		{
			var wrappedEvent = JNI.newGlobalRef(javaEvent);
			JNI.deleteLocalRef(javaEvent);
			var e = new global::VELNONOR.DeviceInterface.ApplicationEvent(wrappedEvent);
			var peer = (ApplicationListener)System.Runtime.InteropServices.GCHandle.FromIntPtr(peerPtr).Target;
			peer.stateChanged(e);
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
				// A normal GCHandle keeps this listener reachable from native code. Its pointer,
				// passed as a long, comes back as peerPtr in nativeCall.
				var h = System.Runtime.InteropServices.GCHandle.Alloc(this);
				setPeer.callVoid(this, (long)System.Runtime.InteropServices.GCHandle.ToIntPtr(h));
			}
		}
		/// <summary>
		/// The base constructor must create the Java object first, because setupNativeCallback
		/// calls setPeerPtr on it.
		/// </summary>
		public ApplicationListener() : base(_NativeApplicationListener0)
		{
			setupNativeCallback();
		}
		public abstract void stateChanged(ApplicationEvent evt);
	}
}
