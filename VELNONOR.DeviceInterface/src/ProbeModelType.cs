/*
 * Lists the probe model codes of smx/tracker/ProbeModelType as Int32 constants, with NONE as 0 and
 * the two models as 1 and 2.
 */
using NetJI;
using System;

namespace VELNONOR.DeviceInterface
{
    public class ProbeModelType : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _ProbeModelType0;
        public const Int32 NONE = 0;
        public const Int32 SIX_PROBE_1_0 = 1;
        public const Int32 SIX_PROBE_2_0 = 2;

        static ProbeModelType() {
            classRef = JClass.forName("smx/tracker/ProbeModelType");
            _ProbeModelType0 = new JConstructor(classRef, "()V");
        }
        /// <summary>
        /// Wraps a handle from Java. The parameterless public constructor instead creates a fresh
        /// Java instance with the cached ()V constructor.
        /// </summary>
        public ProbeModelType(IntPtr jniInstance) 
            : base(jniInstance)
        {
            
        }

        protected ProbeModelType(JConstructor constructor, params Object[] args) : base(constructor, args)
        {
        }

        public ProbeModelType() : base(_ProbeModelType0, new object[] { })
        {
        }
    }
}
