/*
 * Lets C# subclasses receive alarm events from a Java NativeAlarmListener. Constructing one
 * creates the Java object, registers nativeCall as its native handler once per class, and gives
 * the Java object a handle to this instance, which routes each event back to alarmChanged.
 */
using System;
namespace VELNONOR.DeviceInterface{
	public abstract class AlarmListener : JObject {
		private static readonly JClass classRef;
		private static readonly JConstructor _NativeAlarmListener0;
		public static NativeCallbackDelegate cb;
		public static JVoidMethod setPeer;
		static AlarmListener ()
		{
			classRef = JClass.forName("smx/tracker/event/NativeAlarmListener");
			_NativeAlarmListener0 = new JConstructor(classRef,"()V");
		}
		static void nativeCall(IntPtr env, IntPtr obj, IntPtr javaEvent, IntPtr peerPtr)
		{
			// A global reference lets the AlarmEvent wrapper keep the event after this callback
			// returns, so the local reference can be freed at once.
			var wrappedEvent = JNI.newGlobalRef(javaEvent);
			JNI.deleteLocalRef(javaEvent);
			var e = new global::VELNONOR.DeviceInterface.AlarmEvent(wrappedEvent);
			var peer = (AlarmListener)System.Runtime.InteropServices.GCHandle.FromIntPtr(peerPtr).Target;
			peer.alarmChanged(e);
		}
		void setupNativeCallback()
		{
			if (cb == null)
			{
				// The delegate is kept in a static field so it stays alive while the Java side
				// holds its function pointer.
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
		public AlarmListener() : base(_NativeAlarmListener0)
		{
			setupNativeCallback();
		}

		public abstract void alarmChanged (AlarmEvent evt);

	}
}
