/*
 * Gives read-only access to a Java smx/tracker/ProbeCompHistoryData record. Each getter calls the
 * matching Java method through a handle looked up once in the static constructor, and nothing is
 * cached on the C# side. No Java constructor is bound here, so instances can only wrap a handle
 * that comes from Java.
 */
using NetJI;
using System;

namespace VELNONOR.DeviceInterface
{
    public class ProbeCompHistoryData : JObject
    {
        private static readonly JClass classRef;
        private static readonly JDoubleMethod _getX0;
        private static readonly JDoubleMethod _getY1;
        private static readonly JBooleanMethod _inUse2;
        private static readonly JDoubleMethod _getTime3;
        private static readonly JDoubleMethod _getZ4;
        private static readonly JDoubleMethod _getTemp5;
        private static readonly JDoubleMethod _getError6;
        private static readonly JDoubleMethod _getDiameter7;

        /// <summary>
        /// Each method handle is resolved by name and JNI signature. All eight take no arguments
        /// and return D or Z, matching the JDoubleMethod or JBooleanMethod wrapper that holds it.
        /// </summary>
        static ProbeCompHistoryData() {
            classRef = JClass.forName("smx/tracker/ProbeCompHistoryData");
            _getX0 = new JDoubleMethod(classRef, "getX", "()D", false);
            _getY1 = new JDoubleMethod(classRef, "getY", "()D", false);
            _inUse2 = new JBooleanMethod(classRef, "inUse", "()Z", false);
            _getTime3 = new JDoubleMethod(classRef, "getTime", "()D", false);
            _getZ4 = new JDoubleMethod(classRef, "getZ", "()D", false);
            _getTemp5 = new JDoubleMethod(classRef, "getTemp", "()D", false);
            _getError6 = new JDoubleMethod(classRef, "getError", "()D", false);
            _getDiameter7 = new JDoubleMethod(classRef, "getDiameter", "()D", false);
        }
        /// <summary>
        /// Passes the Java handle straight to JObject, and this is the only public way to obtain an
        /// instance.
        /// </summary>
        public ProbeCompHistoryData(IntPtr jniInstance) 
            : base(jniInstance)
        {
            
        }

        protected ProbeCompHistoryData(JConstructor constructor, params Object[] args) : base(constructor, args)
        {
        }

        /// <summary>
        /// X, Y and Z are read by three separate JNI calls, so reading a full position takes three
        /// round trips to the Java object.
        /// </summary>
        public Double getX() {
            return (Double)_getX0.callDouble(this, new object[] { });
        }

        public Double getY() {
            return (Double)_getY1.callDouble(this, new object[] { });
        }

        /// <summary>
        /// Returns the Java inUse flag, read fresh on every call.
        /// </summary>
        public Boolean inUse() {
            return _inUse2.callBoolean(this, new object[] { });
        }

        /// <summary>
        /// The value comes back from Java as a double, with no conversion on the C# side.
        /// </summary>
        public Double getTime() {
            return (Double)_getTime3.callDouble(this, new object[] { });
        }

        public Double getZ() {
            return (Double)_getZ4.callDouble(this, new object[] { });
        }

        public Double getTemp() {
            return (Double)_getTemp5.callDouble(this, new object[] { });
        }

        /// <summary>
        /// Like every getter here, the value is whatever the Java record holds at the time of the
        /// call.
        /// </summary>
        public Double getError() {
            return (Double)_getError6.callDouble(this, new object[] { });
        }

        public Double getDiameter() {
            return (Double)_getDiameter7.callDouble(this, new object[] { });
        }
    }
}
