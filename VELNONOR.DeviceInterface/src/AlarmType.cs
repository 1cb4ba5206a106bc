/*
 * Wraps Java alarm objects from the smx/tracker package so C# code can create and read them
 * through JNI. Each concrete class looks up its Java class once in a static constructor and caches
 * a constructor handle and its getter handles. Every later call is forwarded to the Java object,
 * with its arguments boxed in an object array. The abstract base has no Java class of its own and
 * lets callers hold any of the four alarm kinds through one type. An instance either wraps an
 * existing JNI handle or creates a new Java object through the cached constructor.
 */
using System;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// Has no class reference and no method handles, and its two constructors only pass through to
    /// JObject, so each subclass supplies the Java class and constructor.
    /// </summary>
    public abstract class AlarmType : JObject
    {
        /// <summary>
        /// Wraps a Java object that already exists; the handle is used as given, with no class
        /// check here.
        /// </summary>
        public AlarmType(nint jniInstance) : base(jniInstance) { }
        protected AlarmType(JConstructor constructor, params object[] args) : base(constructor, args) { }
    }

    public class DeviationAlarm : AlarmType
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _DeviationAlarm0;
        private static readonly JDoubleMethod _getDeviation0;
        private static readonly JDoubleMethod _getSetPoint1;
        /// <summary>
        /// Runs once before the type is first used, so every instance shares these handles; if any
        /// lookup here throws, later uses of DeviationAlarm fail with a TypeInitializationException
        /// rather than retrying.
        /// </summary>
        static DeviationAlarm()
        {
            classRef = JClass.forName("smx/tracker/DeviationAlarm");
            // The JNI descriptor (DD)V means two double arguments and no return value, so the
            // typed constructor below must pass exactly two doubles.
            _DeviationAlarm0 = new JConstructor(classRef, "(DD)V");
            _getDeviation0 = new JDoubleMethod(classRef, "getDeviation", "()D", false);
            _getSetPoint1 = new JDoubleMethod(classRef, "getSetPoint", "()D", false);
        }
        public DeviationAlarm(nint jniInstance) : base(jniInstance) { }
        protected DeviationAlarm(JConstructor constructor, params object[] args) : base(constructor, args) { }
        /// <summary>
        /// Boxes both doubles into the argument array in descriptor order; swapping them would swap
        /// the values on the Java side without any error.
        /// </summary>
        public DeviationAlarm(double param0, double param1) : base(_DeviationAlarm0, new object[] { param0, param1 }) { }
        public double getDeviation()
        {
            // Passes no arguments, matching the ()D descriptor, which returns a Java double.
            return (double)_getDeviation0.callDouble((JObjectInterface)this, Array.Empty<object>());
        }
        public double getSetPoint()
        {
            return (double)_getSetPoint1.callDouble((JObjectInterface)this, Array.Empty<object>());
        }
    }

    public class HighAlarm : AlarmType
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _HighAlarm0;
        private static readonly JDoubleMethod _getSetPoint0;
        static HighAlarm()
        {
            classRef = JClass.forName("smx/tracker/HighAlarm");
            // Descriptor (D)V takes a single double, the same shape as LowAlarm's constructor,
            // though bound to a different Java class.
            _HighAlarm0 = new JConstructor(classRef, "(D)V");
            _getSetPoint0 = new JDoubleMethod(classRef, "getSetPoint", "()D", false);
        }
        public HighAlarm(nint jniInstance) : base(jniInstance) { }
        protected HighAlarm(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public HighAlarm(double param0) : base(_HighAlarm0, new object[] { param0 }) { }
        public double getSetPoint()
        {
            return (double)_getSetPoint0.callDouble((JObjectInterface)this, Array.Empty<object>());
        }
    }

    public class LowAlarm : AlarmType
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _LowAlarm0;
        private static readonly JDoubleMethod _getSetPoint0;
        static LowAlarm()
        {
            classRef = JClass.forName("smx/tracker/LowAlarm");
            _LowAlarm0 = new JConstructor(classRef, "(D)V");
            _getSetPoint0 = new JDoubleMethod(classRef, "getSetPoint", "()D", false);
        }
        public LowAlarm(nint jniInstance) : base(jniInstance) { }
        protected LowAlarm(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public LowAlarm(double param0) : base(_LowAlarm0, new object[] { param0 }) { }
        public double getSetPoint()
        {
            return (double)_getSetPoint0.callDouble((JObjectInterface)this, Array.Empty<object>());
        }
    }

    public class NullAlarm : AlarmType
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _NullAlarm0;
        static NullAlarm()
        {
            classRef = JClass.forName("smx/tracker/NullAlarm");
            _NullAlarm0 = new JConstructor(classRef, "()V");
        }
        public NullAlarm(nint jniInstance) : base(jniInstance) { }
        protected NullAlarm(JConstructor constructor, params object[] args) : base(constructor, args) { }
        /// <summary>
        /// The ()V descriptor takes no arguments, so Array.Empty supplies the empty argument list
        /// without allocating a new array.
        /// </summary>
        public NullAlarm() : base(_NullAlarm0, Array.Empty<object>()) { }
    }
}
