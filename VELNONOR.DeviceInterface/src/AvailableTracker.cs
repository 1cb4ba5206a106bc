using NetJI;
using System;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// A tracker that can be connected
    /// </summary>
    public class AvailableTracker : JObject
    {
        /// <summary>
        /// Tracker discovery results are read-only here; there is no managed constructor, only
        /// wrapping of Java-created instances.
        /// </summary>
        private static readonly JClass classRef;
        private static readonly JStringMethod _getSerialNum0;
        private static readonly JStringMethod _getIpAddress1;
        private static readonly JIntMethod _getModelType2;
        private static readonly JIntMethod _getConnectionType3;

        /// <summary>
        /// Constant used to specify a Velnonor model tracker in the Model Type field
        /// </summary>
        public const Int32 MODEL_VELNONOR = 0;

        /// <summary>
        /// Constant used to specify a Vantage model tracker in the Model Type field
        /// </summary>
        public const Int32 MODEL_VANTAGE = 1;

        /// <summary>
        /// Constant used to specify a Vantage S model tracker in the Model Type field
        /// </summary>
        public const Int32 MODEL_VANTAGE_S = 2;

        /// <summary>
        /// Constant used to specify a wired Connection Type for Trackers
        /// </summary>
        public const Int32 WIRED = 0;

        /// <summary>
        /// Constant used to specify a wireless Connection Type for Trackers
        /// </summary>
        public const Int32 WIFI = 1;

        /// <summary>
        /// All four getters are bound once; a missing Java method fails type initialization.
        /// </summary>
        static AvailableTracker() {
            classRef = JClass.forName("smx/tracker/AvailableTracker");
            _getSerialNum0 = new JStringMethod(classRef, "getSerialNum", "()Ljava/lang/String;", false);
            _getIpAddress1 = new JStringMethod(classRef, "getIpAddress", "()Ljava/lang/String;", false);
            _getModelType2 = new JIntMethod(classRef, "getModelType", "()I", false);
            _getConnectionType3 = new JIntMethod(classRef, "getConnectionType", "()I", false);
        }
        public AvailableTracker(IntPtr jniInstance) 
            : base(jniInstance)
        {
            
        }

        protected AvailableTracker(JConstructor constructor, params Object[] args) : base(constructor, args)
        {
        }

        /// <summary>
        /// Get the serial number for this tracker
        /// </summary>
        public string getSerialNum() {
            return _getSerialNum0.callString(this, new object[] { });
        }

        /// <summary>
        /// Get the IP address for this tracker
        /// </summary>
        public string getIpAddress() {
            return _getIpAddress1.callString(this, new object[] { });
        }

        /// <summary>
        /// Get the Model of the tracker
        /// </summary>
        public Int32 getModelType() {
            // Compare with the MODEL_ constants; the value is the raw Java int.
            return _getModelType2.callInt(this, new object[] { });
        }

        /// <summary>
        /// Get the Connection Type of the tracker
        /// </summary>
        public Int32 getConnectionType() {
            // Returns WIRED or WIFI from this class, not ConnectionType codes.
            return _getConnectionType3.callInt(this, new object[] { });
        }
    }
}
