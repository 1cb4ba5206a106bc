/*
 * Wraps a Java smx/tracker/BatteryState object. getBatteryState asks the Java instance for its
 * current code, which callers compare with the five constants from ACCURATE (0) to NOT_PRESENT
 * (4).
 */
using NetJI;
using System;

namespace VELNONOR.DeviceInterface
{
    public class BatteryState : JObject
    {
        private static readonly JClass classRef;
        private static readonly JIntMethod _getBatteryState0;
        public const Int32 ACCURATE = 0;
        public const Int32 INACCURATE = 1;
        public const Int32 WARNING = 2;
        public const Int32 CRITICAL = 3;
        public const Int32 NOT_PRESENT = 4;

        static BatteryState() {
            classRef = JClass.forName("smx/tracker/BatteryState");
            _getBatteryState0 = new JIntMethod(classRef, "getBatteryState", "()I", false);
        }
        /// <summary>
        /// No Java constructor is cached in this class, so instances can only be made around a
        /// handle that already exists on the Java side.
        /// </summary>
        public BatteryState(IntPtr jniInstance) 
            : base(jniInstance)
        {
            
        }

        protected BatteryState(JConstructor constructor, params Object[] args) : base(constructor, args)
        {
        }

        public Int32 getBatteryState() {
            return _getBatteryState0.callInt(this, new object[] { });
        }
    }
}
