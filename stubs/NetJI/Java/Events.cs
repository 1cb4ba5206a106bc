// Stand-in for the tracker SDK's Java side (not served): java.util.EventObject, the smx.tracker.event
// classes that the tracker raises, and the Native*Listener classes whose native nativeEventHandler
// is the callback that 001's listener wrappers register.
using jni;
using smx.tracker;

namespace java.util
{
    public class EventObject
    {
        private readonly object source;

        public EventObject(object source)
        {
            this.source = source;
        }

        public object getSource() => source;

        public string toString() => GetType().FullName + "[source=" + source + "]";
    }
}

namespace smx.tracker.@event
{
    using java.util;

    public class CommandCompleteEvent : EventObject
    {
        private readonly TrackerException relatedException;
        public CommandCompleteEvent(object source, TrackerException relatedException) : base(source) { this.relatedException = relatedException; }
        public TrackerException getRelatedException() => relatedException;
    }

    public class ConnectEvent : EventObject
    {
        private readonly bool connected;
        public ConnectEvent(object source, bool connected) : base(source) { this.connected = connected; }
        public bool isConnected() => connected;
    }

    public class BkndMeasureDataEvent : EventObject
    {
        private readonly int numMeasurements;
        public BkndMeasureDataEvent(object source, int numMeasurements) : base(source) { this.numMeasurements = numMeasurements; }
        public int getNumMeasurements() => numMeasurements;
    }

    /// <summary>A listener whose handler is native: events go to the .NET peer set by setPeerPtr.</summary>
    public abstract class NativeListener
    {
        private long peer;

        public void setPeerPtr(long peer) { this.peer = peer; }

        internal void eventOccurred(EventObject e) => nativeEventHandler(e, peer);

        private void nativeEventHandler(EventObject e, long peer) =>
            Vm.CallNative(this, "nativeEventHandler", "(Ljava/util/EventObject;J)V", e, peer);
    }

    public class NativeBusyListener : NativeListener { }
    public class NativeCommandCompleteListener : NativeListener { }
    public class NativeApplicationListener : NativeListener { }
    public class NativeConnectListener : NativeListener { }
    public class NativeMeasureDataListener : NativeListener { }
    public class NativeBkndMeasureDataListener : NativeListener { }
}
