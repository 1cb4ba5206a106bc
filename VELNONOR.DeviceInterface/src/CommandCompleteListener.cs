/*
 * Delivers command completion events from a Java NativeCommandCompleteListener to C# subclasses.
 * The constructor makes the Java object, registers nativeCall for the class if that has not yet
 * happened, and hands the Java object a handle to this instance. nativeCall turns that handle back
 * into the listener and calls commandComplete.
 */
using System;
namespace VELNONOR.DeviceInterface{
	public abstract class CommandCompleteListener : JObject {
		private static readonly JClass classRef;
		private static readonly JConstructor _NativeCommandCompleteListener0;
		public static NativeCallbackDelegate cb;
		public static JVoidMethod setPeer;
		static CommandCompleteListener ()
		{
			classRef = JClass.forName("smx/tracker/event/NativeCommandCompleteListener");
			_NativeCommandCompleteListener0 = new JConstructor(classRef,"()V");
		}
		static void nativeCall(IntPtr env, IntPtr obj, IntPtr javaEvent, IntPtr peerPtr)
		{
			// The event is wrapped through a global reference, which can outlive this call, and
			// the local reference is then released.
			var wrappedEvent = JNI.newGlobalRef(javaEvent);
			JNI.deleteLocalRef(javaEvent);
			var e = new global::VELNONOR.DeviceInterface.CommandCompleteEvent(wrappedEvent);
			var peer = (CommandCompleteListener)System.Runtime.InteropServices.GCHandle.FromIntPtr(peerPtr).Target;
			peer.commandComplete(e);
		}
		void setupNativeCallback()
		{
			if (cb == null)
			{
				cb = new NativeCallbackDelegate(nativeCall);
				// Binds the Java method nativeEventHandler, which takes an EventObject and a long,
				// to nativeCall.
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
		public CommandCompleteListener() : base(_NativeCommandCompleteListener0)
		{
			setupNativeCallback();
		}
		public abstract void commandComplete(CommandCompleteEvent evt);

	}
}
