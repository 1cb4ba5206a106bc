/*
 * Wraps java.util.EventObject and the tracker event classes from smx/tracker/event so that event
 * data from the Java side can be read in C#. Every class looks up its Java class in a static
 * constructor and caches one constructor handle plus handles for its getters. Each getter then
 * forwards to the Java object and returns or casts the result. Each event subclass derives from
 * EventObject, and each of their constructor descriptors starts with Ljava/lang/Object;, the event
 * source, followed by the event's own payload. ProbeButtonIndex and ProbeButtonStatus carry only
 * integer constants. Events received from Java are wrapped through the nint constructor, while the
 * typed constructors create new Java event objects.
 */
using System;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// toString and getSource are bound against java/util/EventObject itself, and the event
    /// subclasses inherit these wrappers rather than binding them again.
    /// </summary>
    public class EventObject : JObject
    {
        /// <summary>
        /// Each class in this file keeps its own private classRef, so this one refers to
        /// java/util/EventObject even when the instance is a subclass.
        /// </summary>
        private static readonly JClass classRef;
        private static readonly JConstructor _EventObject0;
        private static readonly JStringMethod _toString0;
        private static readonly JObjectMethod _getSource1;
        static EventObject()
        {
            classRef = JClass.forName("java/util/EventObject");
            // Takes one java.lang.Object, the event source, and returns nothing.
            _EventObject0 = new JConstructor(classRef, "(Ljava/lang/Object;)V");
            _toString0 = new JStringMethod(classRef, "toString", "()Ljava/lang/String;", false);
            _getSource1 = new JObjectMethod(classRef, "getSource", "()Ljava/lang/Object;", false);
        }
        public EventObject(nint jniInstance) : base(jniInstance) { }
        protected EventObject(JConstructor constructor, params object[] args) : base(constructor, args) { }
        /// <summary>
        /// The source is typed as JObject, so only a wrapped Java object can be passed as the
        /// source.
        /// </summary>
        public EventObject(JObject param0) : base(_EventObject0, new object[] { param0 }) { }
        /// <summary>
        /// Named in Java style, so it is not an override of object.ToString, and C# string
        /// formatting does not call it.
        /// </summary>
        public string toString()
        {
            return _toString0.callString((JObjectInterface)this, Array.Empty<object>());
        }
        /// <summary>
        /// Forwards to Java getSource with no arguments and casts the returned object to JObject.
        /// </summary>
        public JObject getSource()
        {
            return (JObject)_getSource1.callObject((JObjectInterface)this, Array.Empty<object>());
        }
    }

    public class CommandCompleteEvent : EventObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _CommandCompleteEvent0;
        private static readonly JObjectMethod _getRelatedException0;
        /// <summary>
        /// Each subclass looks up its own Java class, so a failure here breaks only this event
        /// type, not EventObject or the other event classes.
        /// </summary>
        static CommandCompleteEvent()
        {
            classRef = JClass.forName("smx/tracker/event/CommandCompleteEvent");
            // Pairs the source with a smx/tracker/TrackerException, matching the two arguments of
            // the typed constructor below.
            _CommandCompleteEvent0 = new JConstructor(classRef, "(Ljava/lang/Object;Lsmx/tracker/TrackerException;)V");
            _getRelatedException0 = new JObjectMethod(classRef, "getRelatedException", "()Lsmx/tracker/TrackerException;", false);
        }
        public CommandCompleteEvent(nint jniInstance) : base(jniInstance) { }
        protected CommandCompleteEvent(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public CommandCompleteEvent(JObject param0, TrackerException param1) : base(_CommandCompleteEvent0, new object[] { param0, param1 }) { }
        public TrackerException getRelatedException()
        {
            // The Java return type is smx/tracker/TrackerException, and the cast expects the
            // returned object to be the C# TrackerException wrapper.
            return (TrackerException)_getRelatedException0.callObject((JObjectInterface)this, Array.Empty<object>());
        }
    }

    public class ConnectEvent : EventObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _ConnectEvent0;
        private static readonly JBooleanMethod _isConnected0;
        static ConnectEvent()
        {
            classRef = JClass.forName("smx/tracker/event/ConnectEvent");
            // Z is the JNI code for boolean, so the C# bool argument maps to a Java boolean.
            _ConnectEvent0 = new JConstructor(classRef, "(Ljava/lang/Object;Z)V");
            _isConnected0 = new JBooleanMethod(classRef, "isConnected", "()Z", false);
        }
        public ConnectEvent(nint jniInstance) : base(jniInstance) { }
        protected ConnectEvent(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public ConnectEvent(JObject param0, bool param1) : base(_ConnectEvent0, new object[] { param0, param1 }) { }
        public bool isConnected()
        {
            // callBoolean already yields a bool, so no cast is needed, unlike the object getters.
            return _isConnected0.callBoolean((JObjectInterface)this, Array.Empty<object>());
        }
    }

    public class MeasureDataEvent : EventObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _MeasureDataEvent0;
        private static readonly JIntMethod _getNumMeasurements0;
        static MeasureDataEvent()
        {
            classRef = JClass.forName("smx/tracker/event/MeasureDataEvent");
            _MeasureDataEvent0 = new JConstructor(classRef, "(Ljava/lang/Object;I)V");
            _getNumMeasurements0 = new JIntMethod(classRef, "getNumMeasurements", "()I", false);
        }
        public MeasureDataEvent(nint jniInstance) : base(jniInstance) { }
        protected MeasureDataEvent(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public MeasureDataEvent(JObject param0, int param1) : base(_MeasureDataEvent0, new object[] { param0, param1 }) { }
        public int getNumMeasurements()
        {
            return _getNumMeasurements0.callInt((JObjectInterface)this, Array.Empty<object>());
        }
    }

    /// <summary>
    /// Has the same shape as MeasureDataEvent, an Object source plus an int, but it is bound to its
    /// own Java class, so neither wrapper can stand in for the other.
    /// </summary>
    public class BkndMeasureDataEvent : EventObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _BkndMeasureDataEvent0;
        private static readonly JIntMethod _getNumMeasurements0;
        static BkndMeasureDataEvent()
        {
            classRef = JClass.forName("smx/tracker/event/BkndMeasureDataEvent");
            _BkndMeasureDataEvent0 = new JConstructor(classRef, "(Ljava/lang/Object;I)V");
            _getNumMeasurements0 = new JIntMethod(classRef, "getNumMeasurements", "()I", false);
        }
        public BkndMeasureDataEvent(nint jniInstance) : base(jniInstance) { }
        protected BkndMeasureDataEvent(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public BkndMeasureDataEvent(JObject param0, int param1) : base(_BkndMeasureDataEvent0, new object[] { param0, param1 }) { }
        public int getNumMeasurements()
        {
            return _getNumMeasurements0.callInt((JObjectInterface)this, Array.Empty<object>());
        }
    }

    public class DiagnosticEvent : EventObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _DiagnosticEvent0;
        private static readonly JObjectMethod _getDiagnostic0;
        static DiagnosticEvent()
        {
            classRef = JClass.forName("smx/tracker/event/DiagnosticEvent");
            // The payload is a smx/tracker/Diagnostic, which getDiagnostic returns cast to the C#
            // Diagnostic wrapper.
            _DiagnosticEvent0 = new JConstructor(classRef, "(Ljava/lang/Object;Lsmx/tracker/Diagnostic;)V");
            _getDiagnostic0 = new JObjectMethod(classRef, "getDiagnostic", "()Lsmx/tracker/Diagnostic;", false);
        }
        public DiagnosticEvent(nint jniInstance) : base(jniInstance) { }
        protected DiagnosticEvent(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public DiagnosticEvent(JObject param0, Diagnostic param1) : base(_DiagnosticEvent0, new object[] { param0, param1 }) { }
        public Diagnostic getDiagnostic()
        {
            return (Diagnostic)_getDiagnostic0.callObject((JObjectInterface)this, Array.Empty<object>());
        }
    }

    /// <summary>
    /// StatusEvent, AlarmEvent and ChangeEvent follow the same pattern as DiagnosticEvent: a source
    /// plus one smx/tracker payload object, and a getter that casts the result to the matching C#
    /// wrapper.
    /// </summary>
    public class StatusEvent : EventObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _StatusEvent0;
        private static readonly JObjectMethod _getStatus0;
        static StatusEvent()
        {
            classRef = JClass.forName("smx/tracker/event/StatusEvent");
            _StatusEvent0 = new JConstructor(classRef, "(Ljava/lang/Object;Lsmx/tracker/Status;)V");
            _getStatus0 = new JObjectMethod(classRef, "getStatus", "()Lsmx/tracker/Status;", false);
        }
        public StatusEvent(nint jniInstance) : base(jniInstance) { }
        protected StatusEvent(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public StatusEvent(JObject param0, Status param1) : base(_StatusEvent0, new object[] { param0, param1 }) { }
        public Status getStatus()
        {
            return (Status)_getStatus0.callObject((JObjectInterface)this, Array.Empty<object>());
        }
    }

    public class AlarmEvent : EventObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _AlarmEvent0;
        private static readonly JObjectMethod _getAlarm0;
        static AlarmEvent()
        {
            classRef = JClass.forName("smx/tracker/event/AlarmEvent");
            _AlarmEvent0 = new JConstructor(classRef, "(Ljava/lang/Object;Lsmx/tracker/Alarm;)V");
            _getAlarm0 = new JObjectMethod(classRef, "getAlarm", "()Lsmx/tracker/Alarm;", false);
        }
        public AlarmEvent(nint jniInstance) : base(jniInstance) { }
        protected AlarmEvent(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public AlarmEvent(JObject param0, Alarm param1) : base(_AlarmEvent0, new object[] { param0, param1 }) { }
        public Alarm getAlarm()
        {
            return (Alarm)_getAlarm0.callObject((JObjectInterface)this, Array.Empty<object>());
        }
    }

    public class ChangeEvent : EventObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _ChangeEvent0;
        private static readonly JObjectMethod _getChange0;
        static ChangeEvent()
        {
            classRef = JClass.forName("smx/tracker/event/ChangeEvent");
            _ChangeEvent0 = new JConstructor(classRef, "(Ljava/lang/Object;Lsmx/tracker/Change;)V");
            _getChange0 = new JObjectMethod(classRef, "getChange", "()Lsmx/tracker/Change;", false);
        }
        public ChangeEvent(nint jniInstance) : base(jniInstance) { }
        protected ChangeEvent(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public ChangeEvent(JObject param0, Change param1) : base(_ChangeEvent0, new object[] { param0, param1 }) { }
        public Change getChange()
        {
            return (Change)_getChange0.callObject((JObjectInterface)this, Array.Empty<object>());
        }
    }

    public class BusyEvent : EventObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _BusyEvent0;
        /// <summary>
        /// The three boolean handles are numbered 0 to 2 in the order they are looked up below.
        /// </summary>
        private static readonly JBooleanMethod _getMeasureState0;
        private static readonly JBooleanMethod _getCommandState1;
        private static readonly JBooleanMethod _getBkndMeasureState2;
        static BusyEvent()
        {
            classRef = JClass.forName("smx/tracker/event/BusyEvent");
            // Three booleans follow the source, and the typed constructor fills them with param1,
            // param2 and param3 in that order, so argument order alone decides which position each
            // flag takes.
            _BusyEvent0 = new JConstructor(classRef, "(Ljava/lang/Object;ZZZ)V");
            _getMeasureState0 = new JBooleanMethod(classRef, "getMeasureState", "()Z", false);
            _getCommandState1 = new JBooleanMethod(classRef, "getCommandState", "()Z", false);
            _getBkndMeasureState2 = new JBooleanMethod(classRef, "getBkndMeasureState", "()Z", false);
        }
        public BusyEvent(nint jniInstance) : base(jniInstance) { }
        protected BusyEvent(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public BusyEvent(JObject param0, bool param1, bool param2, bool param3) : base(_BusyEvent0, new object[] { param0, param1, param2, param3 }) { }
        /// <summary>
        /// Each of the three getters is a separate JNI call, so reading all three flags takes three
        /// calls.
        /// </summary>
        public bool getMeasureState()
        {
            return _getMeasureState0.callBoolean((JObjectInterface)this, Array.Empty<object>());
        }
        public bool getCommandState()
        {
            return _getCommandState1.callBoolean((JObjectInterface)this, Array.Empty<object>());
        }
        public bool getBkndMeasureState()
        {
            return _getBkndMeasureState2.callBoolean((JObjectInterface)this, Array.Empty<object>());
        }
    }

    public class ApplicationEvent : EventObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _ApplicationEvent0;
        private static readonly JStringMethod _getAppName0;
        private static readonly JBooleanMethod _isAppRunning1;
        static ApplicationEvent()
        {
            classRef = JClass.forName("smx/tracker/event/ApplicationEvent");
            // A String and then a boolean follow the source; the C# string is placed in the
            // argument array as is, and any conversion to a Java string happens inside the call
            // layer.
            _ApplicationEvent0 = new JConstructor(classRef, "(Ljava/lang/Object;Ljava/lang/String;Z)V");
            _getAppName0 = new JStringMethod(classRef, "getAppName", "()Ljava/lang/String;", false);
            _isAppRunning1 = new JBooleanMethod(classRef, "isAppRunning", "()Z", false);
        }
        public ApplicationEvent(nint jniInstance) : base(jniInstance) { }
        protected ApplicationEvent(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public ApplicationEvent(JObject param0, string param1, bool param2) : base(_ApplicationEvent0, new object[] { param0, param1, param2 }) { }
        public string getAppName()
        {
            // Returns the result of callString directly, with no cast.
            return _getAppName0.callString((JObjectInterface)this, Array.Empty<object>());
        }
        public bool isAppRunning()
        {
            return _isAppRunning1.callBoolean((JObjectInterface)this, Array.Empty<object>());
        }
    }

    /// <summary>
    /// Holds only integer constants and a no-argument Java constructor; no method here reads from
    /// or writes to the Java object.
    /// </summary>
    public class ProbeButtonIndex : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _ProbeButtonIndex0;
        /// <summary>
        /// Indices start at zero: BUTTON_1 is 0 and BUTTON_4 is 3, so a button's index is its
        /// number minus one, and button 3 gives 2. These are C# constants copied into calling code
        /// at compile time, so changing one requires rebuilding its callers.
        /// </summary>
        public const int BUTTON_1 = 0;
        public const int BUTTON_2 = 1;
        public const int BUTTON_3 = 2;
        public const int BUTTON_4 = 3;
        static ProbeButtonIndex()
        {
            classRef = JClass.forName("smx/tracker/event/ProbeButtonIndex");
            _ProbeButtonIndex0 = new JConstructor(classRef, "()V");
        }
        public ProbeButtonIndex(nint jniInstance) : base(jniInstance) { }
        protected ProbeButtonIndex(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public ProbeButtonIndex() : base(_ProbeButtonIndex0, Array.Empty<object>()) { }
    }

    public class ProbeButtonStatus : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _ProbeButtonStatus0;
        /// <summary>
        /// OFF is 0 and ON is 1, and like the button indices they are compile-time constants copied
        /// into callers.
        /// </summary>
        public const int OFF = 0;
        public const int ON = 1;
        static ProbeButtonStatus()
        {
            classRef = JClass.forName("smx/tracker/event/ProbeButtonStatus");
            _ProbeButtonStatus0 = new JConstructor(classRef, "()V");
        }
        public ProbeButtonStatus(nint jniInstance) : base(jniInstance) { }
        protected ProbeButtonStatus(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public ProbeButtonStatus() : base(_ProbeButtonStatus0, Array.Empty<object>()) { }
    }
}
