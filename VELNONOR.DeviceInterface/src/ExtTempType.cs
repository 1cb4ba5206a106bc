/*
 * Wraps the Java external-temperature kinds from smx/tracker as C# types under one abstract base.
 * Each of the three concrete classes looks up its Java class once and caches a no-argument
 * constructor. They expose no methods beyond creating or wrapping the Java object, so callers
 * choose a kind by choosing which class to construct.
 */
using System;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// Like the other abstract bases here, it has no Java class of its own and only lets one
    /// variable hold any of the three kinds.
    /// </summary>
    public abstract class ExtTempType : JObject
    {
        public ExtTempType(nint jniInstance) : base(jniInstance) { }
        protected ExtTempType(JConstructor constructor, params object[] args) : base(constructor, args) { }
    }

    public class NullExtTemp : ExtTempType
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _NullExtTemp0;
        static NullExtTemp()
        {
            classRef = JClass.forName("smx/tracker/NullExtTemp");
            _NullExtTemp0 = new JConstructor(classRef, "()V");
        }
        public NullExtTemp(nint jniInstance) : base(jniInstance) { }
        protected NullExtTemp(JConstructor constructor, params object[] args) : base(constructor, args) { }
        /// <summary>
        /// Calls the cached ()V constructor with an empty argument array, whereas the nint
        /// constructor above wraps an object created elsewhere.
        /// </summary>
        public NullExtTemp() : base(_NullExtTemp0, Array.Empty<object>()) { }
    }

    public class AirExtTemp : ExtTempType
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _AirExtTemp0;
        static AirExtTemp()
        {
            classRef = JClass.forName("smx/tracker/AirExtTemp");
            _AirExtTemp0 = new JConstructor(classRef, "()V");
        }
        public AirExtTemp(nint jniInstance) : base(jniInstance) { }
        protected AirExtTemp(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public AirExtTemp() : base(_AirExtTemp0, Array.Empty<object>()) { }
    }

    public class MaterialExtTemp : ExtTempType
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _MaterialExtTemp0;
        static MaterialExtTemp()
        {
            classRef = JClass.forName("smx/tracker/MaterialExtTemp");
            _MaterialExtTemp0 = new JConstructor(classRef, "()V");
        }
        public MaterialExtTemp(nint jniInstance) : base(jniInstance) { }
        protected MaterialExtTemp(JConstructor constructor, params object[] args) : base(constructor, args) { }
        public MaterialExtTemp() : base(_MaterialExtTemp0, Array.Empty<object>()) { }
    }
}
