/*
 * Wraps a Java smx/tracker/WeatherInformation that holds humidity, air temperature and air
 * pressure as doubles, along with a long source value for each. Two constructors are bound: one
 * takes three doubles, and the other adds three longs. Each getter forwards its read to the Java
 * object, with the doubles returned through JDoubleMethod and the sources through JLongMethod.
 */
using System;

namespace VELNONOR.DeviceInterface
{
    public class WeatherInformation : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _WeatherInformation0;
        private static readonly JConstructor _WeatherInformation1;
        private static readonly JDoubleMethod _getHumidity0;
        private static readonly JLongMethod _getHumiditySource1;
        private static readonly JDoubleMethod _getAirTemperature2;
        private static readonly JDoubleMethod _getAirPressure3;
        private static readonly JLongMethod _getAirPressureSource4;
        private static readonly JLongMethod _getAirTemperatureSource5;
        static WeatherInformation()
        {
            classRef = JClass.forName("smx/tracker/WeatherInformation");
            // (DDD)V takes three doubles and no source values.
            _WeatherInformation0 = new JConstructor(classRef, "(DDD)V");
            // (DDDJJJ)V adds three Java longs, J being the JNI code for long, matching the C# long
            // parameters.
            _WeatherInformation1 = new JConstructor(classRef, "(DDDJJJ)V");
            _getHumidity0 = new JDoubleMethod(classRef, "getHumidity", "()D", false);
            _getHumiditySource1 = new JLongMethod(classRef, "getHumiditySource", "()J", false);
            _getAirTemperature2 = new JDoubleMethod(classRef, "getAirTemperature", "()D", false);
            _getAirPressure3 = new JDoubleMethod(classRef, "getAirPressure", "()D", false);
            _getAirPressureSource4 = new JLongMethod(classRef, "getAirPressureSource", "()J", false);
            _getAirTemperatureSource5 = new JLongMethod(classRef, "getAirTemperatureSource", "()J", false);
        }
        public WeatherInformation(nint jniInstance) : base(jniInstance) { }
        protected WeatherInformation(JConstructor constructor, params object[] args) : base(constructor, args) { }
        /// <summary>
        /// Selects the three-double Java constructor, and the three values go in parameter order.
        /// </summary>
        public WeatherInformation(double param0, double param1, double param2) : base(_WeatherInformation0, new object[] { param0, param1, param2 }) { }
        /// <summary>
        /// C# overload resolution picks this constructor when three longs follow the doubles, and
        /// all six values go in parameter order.
        /// </summary>
        public WeatherInformation(double param0, double param1, double param2, long param3, long param4, long param5) : base(_WeatherInformation1, new object[] { param0, param1, param2, param3, param4, param5 }) { }
        public double getHumidity()
        {
            return (double)_getHumidity0.callDouble((JObjectInterface)this, Array.Empty<object>());
        }
        public long getHumiditySource()
        {
            // Returns the Java long as a C# long with no conversion, since both are 64-bit.
            return _getHumiditySource1.callLong((JObjectInterface)this, Array.Empty<object>());
        }
        public double getAirTemperature()
        {
            return (double)_getAirTemperature2.callDouble((JObjectInterface)this, Array.Empty<object>());
        }
        public double getAirPressure()
        {
            return (double)_getAirPressure3.callDouble((JObjectInterface)this, Array.Empty<object>());
        }
        public long getAirPressureSource()
        {
            return _getAirPressureSource4.callLong((JObjectInterface)this, Array.Empty<object>());
        }
        public long getAirTemperatureSource()
        {
            return _getAirTemperatureSource5.callLong((JObjectInterface)this, Array.Empty<object>());
        }
    }
}
