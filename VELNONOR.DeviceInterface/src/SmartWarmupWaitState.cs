/*
 * Exposes the warm-up wait states of smx/tracker/SmartWarmupWaitState as constants. DONE is 0 and
 * the other four run from EXTENDED (1) to QUICK (4), so a default zero Int32 reads as DONE.
 */
using NetJI;
using System;

namespace VELNONOR.DeviceInterface
{
    public class SmartWarmupWaitState : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _SmartWarmupWaitState0;
        public const Int32 DONE = 0;
        public const Int32 EXTENDED = 1;
        public const Int32 LONG = 2;
        public const Int32 SHORT = 3;
        public const Int32 QUICK = 4;

        static SmartWarmupWaitState() {
            classRef = JClass.forName("smx/tracker/SmartWarmupWaitState");
            _SmartWarmupWaitState0 = new JConstructor(classRef, "()V");
        }
        public SmartWarmupWaitState(IntPtr jniInstance) 
            : base(jniInstance)
        {
            
        }

        protected SmartWarmupWaitState(JConstructor constructor, params Object[] args) : base(constructor, args)
        {
        }

        /// <summary>
        /// Builds a new Java instance through the cached no-argument constructor. The IntPtr
        /// constructor instead wraps one that already exists.
        /// </summary>
        public SmartWarmupWaitState() : base(_SmartWarmupWaitState0, new object[] { })
        {
        }
    }
}
