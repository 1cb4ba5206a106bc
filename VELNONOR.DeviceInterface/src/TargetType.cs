/*
 * Wraps the Java target kinds from smx/tracker under an abstract TargetType base. Each concrete
 * class binds its Java class and one constructor in a static constructor, plus getters for the
 * values that kind carries. The two SMR kinds have a diameter, the cat-eye kind has an offset and
 * a diameter, and the mirror and SixDof kinds have no getters. Getters forward to the Java object,
 * and nothing is cached on the C# side. WindowedSMRTargetType's getRadiusOffset is the only call
 * in this file that takes an argument, a DistanceMode.
 */
using System;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// Has no Java class or handles of its own; a TargetType variable can hold any of the five
    /// kinds below.
    /// </summary>
    public abstract class TargetType : JObject
    {
        public TargetType(nint jniInstance) : base(jniInstance) { }
        protected TargetType(JConstructor constructor, params object[] args) : base(constructor, args) { }
    }

    public class SMRTargetType : TargetType
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _SMRTargetType0;
        private static readonly JDoubleMethod _getDiameter0;
        static SMRTargetType()
        {
            classRef = JClass.forName("smx/tracker/SMRTargetType");
            _SMRTargetType0 = new JConstructor(classRef, "(D)V");
            _getDiameter0 = new JDoubleMethod(classRef, "getDiameter", "()D", false);
        }
        public SMRTargetType(nint jniInstance) : base(jniInstance) { }
        protected SMRTargetType(JConstructor constructor, params object[] args) : base(constructor, args) { }
        /// <summary>
        /// Passes the single double required by the (D)V descriptor bound above.
        /// </summary>
        public SMRTargetType(double param0) : base(_SMRTargetType0, new object[] { param0 }) { }
        public double getDiameter()
        {
            return (double)_getDiameter0.callDouble((JObjectInterface)this, Array.Empty<object>());
        }
    }

    public class MirrorTargetType : TargetType
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _MirrorTargetType0;
        static MirrorTargetType()
        {
            classRef = JClass.forName("smx/tracker/MirrorTargetType");
            _MirrorTargetType0 = new JConstructor(classRef, "()V");
        }
        public MirrorTargetType(nint jniInstance) : base(jniInstance) { }
        protected MirrorTargetType(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public MirrorTargetType() : base(_MirrorTargetType0, Array.Empty<object>()) { }
    }

    public class WindowedSMRTargetType : TargetType
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _WindowedSMRTargetType0;
        private static readonly JDoubleMethod _getDiameter0;
        private static readonly JDoubleMethod _getRadiusOffset1;
        static WindowedSMRTargetType()
        {
            classRef = JClass.forName("smx/tracker/WindowedSMRTargetType");
            // Uses the same (D)V constructor shape as SMRTargetType but is bound to a different
            // Java class.
            _WindowedSMRTargetType0 = new JConstructor(classRef, "(D)V");
            _getDiameter0 = new JDoubleMethod(classRef, "getDiameter", "()D", false);
            // This descriptor takes a smx/tracker/DistanceMode and returns a double, so the Java
            // method must have exactly that parameter type.
            _getRadiusOffset1 = new JDoubleMethod(classRef, "getRadiusOffset", "(Lsmx/tracker/DistanceMode;)D", false);
        }
        public WindowedSMRTargetType(nint jniInstance) : base(jniInstance) { }
        protected WindowedSMRTargetType(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public WindowedSMRTargetType(double param0) : base(_WindowedSMRTargetType0, new object[] { param0 }) { }
        public double getDiameter()
        {
            return (double)_getDiameter0.callDouble((JObjectInterface)this, Array.Empty<object>());
        }
        public double getRadiusOffset(DistanceMode param0)
        {
            // Puts the DistanceMode in a one-element argument array to match the descriptor;
            // unlike the other getters, each call can pass a different mode.
            return (double)_getRadiusOffset1.callDouble((JObjectInterface)this, new object[] { param0 });
        }
    }

    public class SixDofTargetType : TargetType
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _SixDofTargetType0;
        static SixDofTargetType()
        {
            classRef = JClass.forName("smx/tracker/SixDofTargetType");
            _SixDofTargetType0 = new JConstructor(classRef, "()V");
        }
        public SixDofTargetType(nint jniInstance) : base(jniInstance) { }
        protected SixDofTargetType(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public SixDofTargetType() : base(_SixDofTargetType0, Array.Empty<object>()) { }
    }

    public class CatEyeTargetType : TargetType
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _CatEyeTargetType0;
        private static readonly JDoubleMethod _getOffset0;
        private static readonly JDoubleMethod _getDiameter1;
        static CatEyeTargetType()
        {
            classRef = JClass.forName("smx/tracker/CatEyeTargetType");
            // (DD)V takes two doubles, and the typed constructor passes param0 and then param1 in
            // that order.
            _CatEyeTargetType0 = new JConstructor(classRef, "(DD)V");
            _getOffset0 = new JDoubleMethod(classRef, "getOffset", "()D", false);
            _getDiameter1 = new JDoubleMethod(classRef, "getDiameter", "()D", false);
        }
        public CatEyeTargetType(nint jniInstance) : base(jniInstance) { }
        protected CatEyeTargetType(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public CatEyeTargetType(double param0, double param1) : base(_CatEyeTargetType0, new object[] { param0, param1 }) { }
        public double getOffset()
        {
            return (double)_getOffset0.callDouble((JObjectInterface)this, Array.Empty<object>());
        }
        public double getDiameter()
        {
            return (double)_getDiameter1.callDouble((JObjectInterface)this, Array.Empty<object>());
        }
    }
}
