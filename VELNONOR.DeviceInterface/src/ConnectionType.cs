/*
 * Holds the connection codes of smx/tracker/ConnectionType as Int32 constants. NONE is 0 here, so
 * WIRED is 1 and WIFI is 2, unlike the WIRED 0 and WIFI 1 kept in AvailableTracker.
 */
using NetJI;
using System;

namespace VELNONOR.DeviceInterface
{
    public class ConnectionType : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _ConnectionType0;
        public const Int32 NONE = 0;
        public const Int32 WIRED = 1;
        public const Int32 WIFI = 2;
        public const Int32 INDETERMINATE = 3;

        /// <summary>
        /// Looks up the Java class and its no-argument constructor once, before the type is first
        /// used.
        /// </summary>
        static ConnectionType() {
            classRef = JClass.forName("smx/tracker/ConnectionType");
            _ConnectionType0 = new JConstructor(classRef, "()V");
        }
        public ConnectionType(IntPtr jniInstance) 
            : base(jniInstance)
        {
            
        }

        protected ConnectionType(JConstructor constructor, params Object[] args) : base(constructor, args)
        {
        }

        public ConnectionType() : base(_ConnectionType0, new object[] { })
        {
        }
    }
}
