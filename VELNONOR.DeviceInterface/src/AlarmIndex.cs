/*
 * Exposes the alarm identifiers of the Java class smx/tracker/AlarmIndex as Int32 constants, which
 * C# code can compare without any JNI call.
 */
using NetJI;
using System;

namespace VELNONOR.DeviceInterface
{
    public class AlarmIndex : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _AlarmIndex0;
        public const Int32 BATTERY_1 = 1;
        public const Int32 BATTERY_2 = 2;
        public const Int32 EXT_TEMP_1 = 3;
        public const Int32 PROBE_BATTERY = 4;

        static AlarmIndex() {
            classRef = JClass.forName("smx/tracker/AlarmIndex");
            _AlarmIndex0 = new JConstructor(classRef, "()V");
        }
        /// <summary>
        /// Wraps an existing Java object handle. The public parameterless constructor instead
        /// creates a new Java instance through the cached ()V constructor.
        /// </summary>
        public AlarmIndex(IntPtr jniInstance) 
            : base(jniInstance)
        {
            
        }

        protected AlarmIndex(JConstructor constructor, params Object[] args) : base(constructor, args)
        {
        }

        public AlarmIndex() : base(_AlarmIndex0, new object[] { })
        {
        }
    }
}
