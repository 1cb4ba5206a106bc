/*
 * Wraps a Java smx/tracker/ProbeBatteryState object whose getBatteryState returns a code to
 * compare with ACCURATE, INACCURATE or ERROR_STATE. The value 2 means ERROR_STATE here but WARNING
 * in BatteryState, so the two sets of constants must not be mixed.
 */
using NetJI;
using System;

namespace VELNONOR.DeviceInterface
{
    public class ProbeBatteryState : JObject
    {
        private static readonly JClass classRef;
        private static readonly JIntMethod _getBatteryState0;
        public const Int32 ACCURATE = 0;
        public const Int32 INACCURATE = 1;
        public const Int32 ERROR_STATE = 2;

        static ProbeBatteryState() {
            classRef = JClass.forName("smx/tracker/ProbeBatteryState");
            _getBatteryState0 = new JIntMethod(classRef, "getBatteryState", "()I", false);
        }
        public ProbeBatteryState(IntPtr jniInstance) 
            : base(jniInstance)
        {
            
        }

        protected ProbeBatteryState(JConstructor constructor, params Object[] args) : base(constructor, args)
        {
        }

        /// <summary>
        /// Calls into Java on every use, and the value is not cached.
        /// </summary>
        public Int32 getBatteryState() {
            return _getBatteryState0.callInt(this, new object[] { });
        }
    }
}
