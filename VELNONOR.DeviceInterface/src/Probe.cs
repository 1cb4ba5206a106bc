using NetJI;
using System;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// A probe model
    /// </summary>
    public class Probe : JObject
    {
        /// <summary>
        /// Method handles are resolved once per process in the static constructor; a wrong name or
        /// descriptor fails there, not at call time.
        /// </summary>
        private static readonly JClass classRef;
        private static readonly JConstructor _Probe0;
        private static readonly JConstructor _Probe1;
        private static readonly JConstructor _Probe2;
        private static readonly JDoubleMethod _getX0;
        private static readonly JDoubleMethod _getY1;
        private static readonly JStringMethod _getName2;
        private static readonly JIntMethod _type3;
        private static readonly JDoubleMethod _getLength4;
        private static readonly JVoidMethod _setName5;
        private static readonly JVoidMethod _setLength6;
        private static readonly JBooleanMethod _active8;
        private static readonly JDoubleMethod _getZ9;
        private static readonly JDoubleMethod _getTemp11;
        private static readonly JDoubleMethod _getError16;
        private static readonly JStringMethod _getSerialNumber17;
        private static readonly JDoubleMethod _getDiameter18;
        private static readonly JBooleanMethod _compensated20;
        private static readonly JVoidMethod _setDiameter22;
        private static readonly JStringMethod _getAdapterName25;
        private static readonly JBooleanMethod _isErrorSupported26;
        private static readonly JDoubleMethod _getDateOfCalibration28;

        /// <summary>
        /// The probe has been calibrated using the blind factory procedure
        /// </summary>
        public const int STANDARD = 0;

        /// <summary>
        /// The probe has been calibrated using the one step procedure + offset
        /// </summary>
        public const int CUSTOM = 1;

        /// <summary>
        /// The probe has been calibrated using the EM_TOOL for time-variant compensation
        /// </summary>
        public const int KINEMATIC = 2;

        static Probe() {
            classRef = JClass.forName("smx/tracker/Probe");
            _Probe0 = new JConstructor(classRef, "(Ljava/lang/String;Ljava/lang/String;DD)V");
            _Probe1 = new JConstructor(classRef, "(Ljava/lang/String;Ljava/lang/String;D)V");
            // Descriptor order: two strings, six doubles, two ints, a double, two ints; it must
            // match the thirteen-argument constructor below.
            _Probe2 = new JConstructor(classRef, "(Ljava/lang/String;Ljava/lang/String;DDDDDDIIDII)V");
            _getX0 = new JDoubleMethod(classRef, "getX", "()D", false);
            _getY1 = new JDoubleMethod(classRef, "getY", "()D", false);
            _getName2 = new JStringMethod(classRef, "getName", "()Ljava/lang/String;", false);
            _type3 = new JIntMethod(classRef, "type", "()I", false);
            _getLength4 = new JDoubleMethod(classRef, "getLength", "()D", false);
            _setName5 = new JVoidMethod(classRef, "setName", "(Ljava/lang/String;)V", false);
            _setLength6 = new JVoidMethod(classRef, "setLength", "(D)V", false);
            _active8 = new JBooleanMethod(classRef, "active", "()Z", false);
            _getZ9 = new JDoubleMethod(classRef, "getZ", "()D", false);
            _getTemp11 = new JDoubleMethod(classRef, "getTemp", "()D", false);
            _getError16 = new JDoubleMethod(classRef, "getError", "()D", false);
            _getSerialNumber17 = new JStringMethod(classRef, "getSerialNumber", "()Ljava/lang/String;", false);
            _getDiameter18 = new JDoubleMethod(classRef, "getDiameter", "()D", false);
            _compensated20 = new JBooleanMethod(classRef, "compensated", "()Z", false);
            _setDiameter22 = new JVoidMethod(classRef, "setDiameter", "(D)V", false);
            _getAdapterName25 = new JStringMethod(classRef, "getAdapterName", "()Ljava/lang/String;", false);
            _isErrorSupported26 = new JBooleanMethod(classRef, "isErrorSupported", "()Z", false);
            // The calibration date crosses JNI as a double, not a long, so callers convert
            // milliseconds from a double.
            _getDateOfCalibration28 = new JDoubleMethod(classRef, "getDateOfCalibration", "()D", false);
        }
        /// <summary>
        /// Wraps an existing Java probe from a raw JNI reference without constructing a new one.
        /// </summary>
        public Probe(IntPtr jniInstance) 
            : base(jniInstance)
        {
            
        }

        /// <summary>
        /// Lets subclasses pick a Java constructor and pass its arguments unchanged.
        /// </summary>
        protected Probe(JConstructor constructor, params Object[] args) : base(constructor, args)
        {
        }

        /// <summary>
        /// Constructor for a Kinematic Probe
        /// </summary>
        /// <param name="param0">name of the probe</param>
        /// <param name="param1">name of the adapter</param>
        /// <param name="param2">probe's length excluding the adapter length</param>
        /// <param name="param3">temperature at which the probe was calibrated</param>
        public Probe(string param0, string param1, Double param2, Double param3) : base(_Probe0, new object[] { param0, param1, (Double)param2, (Double)param3 })
        {
        }

        /// <summary>
        /// Constructor for a Standard Probe
        /// </summary>
        /// <param name="param0">name of the probe</param>
        /// <param name="param1">name of the adapter</param>
        /// <param name="param2">probe's length</param>
        public Probe(string param0, string param1, Double param2) : base(_Probe1, new object[] { param0, param1, (Double)param2 })
        {
        }

        /**
         * Constructs a probe with the specified parameters
         * 
         * @param name name of the probe
         * @param adapter name of the adapter
         * @param x x position of the probe in centimeters
         * @param y y position of the probe in centimeters
         * @param z z position of the probe in centimeters
         * @param temp temperature at which the probe was calibrated
         * @param startDate date at which to start using the new probe
         * @param calDate the date the probe is set to expire
         * @param probeType the calibration type of the probe
         * @param probeSubType the calibration sub-type of the probe
         * @param length length of the probe
         * @param riserModel the riser model
         * @param apparatus tip type
         * 
         */
        public Probe(string param0, string param1, Double param2, Double param3, Double param4, Double param5, Double param6, Double param7, Int32 param8, Int32 param9, Double param10, Int32 param11, Int32 param12) : base(_Probe2, new object[] { param0, param1, (Double)param2, (Double)param3, (Double)param4, (Double)param5, (Double)param6, (Double)param7, (Int32)param8, (Int32)param9, (Double)param10, (Int32)param11, (Int32)param12 })
        {
        }

        /// <summary>
        /// Returns the X location of the robe in centimeters
        /// </summary>
        /// <returns>Double</returns>
        public Double getX() {
            // Each getter calls into Java on every use; cache the result if read in a loop.
            return (Double)_getX0.callDouble(this, new object[] { });
        }

        /// <summary>
        /// Returns the Y location of the probe in centimeters
        /// </summary>
        /// <returns>Double</returns>
        public Double getY() {
            return (Double)_getY1.callDouble(this, new object[] { });
        }

        /// <summary>
        /// Returns the name of the probe
        /// </summary>
        /// <returns>string</returns>
        public string getName() {
            return _getName2.callString(this, new object[] { });
        }

        /// <summary>
        /// Returns the type of probe
        /// </summary>
        /// <returns>int</returns>
        public Int32 type() {
            // Compare the result with STANDARD, CUSTOM or KINEMATIC above.
            return _type3.callInt(this, new object[] { });
        }
        /// <summary>
        /// Get the probe length in centimeters
        /// </summary>
        public Double getLength() {
            return (Double)_getLength4.callDouble(this, new object[] { });
        }

        /// <summary>
        /// Sets the probe name
        /// </summary>
        /// <param name="param0">string</param>
        public void setName(string param0) {
            _setName5.callVoid(this, new object[] { param0 });
        }

        /// <summary>
        /// Sets the legth of the probe and adapter in centimenters
        /// </summary>
        public void setLength(Double param0) {
            // The Java side receives one double for probe and adapter together, per the existing
            // summary.
            _setLength6.callVoid(this, new object[] { param0 });
        }

        /// <summary>
        /// Is this probe the one that the tracker is currently using
        /// </summary>
        /// <returns>bool</returns>
        public Boolean active() {
            return _active8.callBoolean(this, new object[] { });
        }

        /// <summary>
        /// Returns the Z axis distance in centimeters
        /// </summary>
        /// <returns>Double</returns>
        public Double getZ() {
            return (Double)_getZ9.callDouble(this, new object[] { });
        }

        /// <summary>
        /// Get the temperature
        /// </summary>
        /// <returns>double</returns>
        public Double getTemp() {
            return (Double)_getTemp11.callDouble(this, new object[] { });
        }

        /// <summary>
        /// Returns the calibration error value for the probe
        /// </summary>
        /// <returns>Double</returns>
        public Double getError() {
            return (Double)_getError16.callDouble(this, new object[] { });
        }

        /// <summary>
        /// Get the serial number of the probe
        /// </summary>
        /// <returns>string</returns>
        public string getSerialNumber() {
            return _getSerialNumber17.callString(this, new object[] { });
        }

        /// <summary>
        /// Return the ball diameter, when available
        /// </summary>
        /// <returns>double</returns>
        public Double getDiameter() {
            // When the diameter is unavailable the value comes from Java unchanged; check before
            // relying on it.
            return (Double)_getDiameter18.callDouble(this, new object[] { });
        }

        /// <summary>
        /// Is this probe calibrated computationally?
        /// </summary>
        /// <returns>bool</returns>
        public Boolean compensated() {
            return _compensated20.callBoolean(this, new object[] { });
        }

        /// <summary>
        /// Sends a single double to the Java setDiameter method; no range is checked here.
        /// </summary>
        public void setDiameter(Double param0) {
            _setDiameter22.callVoid(this, new object[] { param0 });
        }

        /// <summary>
        /// Get the name of the adapter supplied with the probe
        /// </summary>
        /// <returns>string</returns>
        public string getAdapterName() {
            return _getAdapterName25.callString(this, new object[] { });
        }

        /// <summary>
        /// Does this probe configuration support error estimate results
        /// </summary>
        /// <returns>bool</returns>
        public Boolean isErrorSupported() {
            // Check this before trusting getError, whose value may carry no meaning otherwise.
            return _isErrorSupported26.callBoolean(this, new object[] { });
        }

        /// <summary>
        /// Returns the timestamp of the date probe was calibrated as the number of milliseconds since January 1, 1970, 00:00:00 GMT
        /// </summary>
        /// <returns>Double</returns>
        public Double getDateOfCalibration() {
            // Example: 86400000.0 is one day after the epoch; convert with a millisecond-based
            // epoch offset.
            return (Double)_getDateOfCalibration28.callDouble(this, new object[] { });
        }
    }
}
