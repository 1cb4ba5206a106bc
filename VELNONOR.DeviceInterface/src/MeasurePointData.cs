using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
	/// <summary>
	/// Represents the measurement result used by point measurement methods.
	/// Object contains the measurement point coordinates, a status parameter,
	/// temperature/pressure/humidity values, and a time stamp value.
	/// </summary>
	///
	/// <remarks>
	/// The contents of this class depends on the capabilities of the device:
	/// Temperature, pressure, and humidity values exist only for products
	/// incorporating these devices. Class <code>MeasurePointData</code> is a
	/// “character string”-like class that contains all of the information that
	/// you need to get from a given tracker measurement.  These values are
	/// described in detail in the corresponding VELNONOR product manual and are not
	/// explained in further detail here.  The <code>status</code> value of the
	/// measurement results is given a specific set of definitions to allow
	/// referring to these values in a consistent manner: <code>DATA_ACCURATE</code>
	/// <code>DATA_INACCURATE</code> <code>DATA_ERROR</code> @see
	/// smx.tracker.Device#measureOnePointDIFLineSet
	/// Device::measureOnePointDIFLineSet
	/// @see smx.tracker.Device#measureOnePointFreeLineSet
	/// Device::measureOnePointFreeLineSet @see
	/// smx.tracker.Device#measureOnePointCONLineSet
	/// Device::measureOnePointCONLineSet @see
	/// smx.tracker.Device#measureOnePointREFLineSet
	/// Device::measureOnePointREFLineSet @see
	/// smx.tracker.Device#measureOnePointDIF Device::measureOnePointDIF @see
	/// smx.tracker.Device#measureOnePointFree Device::measureOnePointFree
	/// @see smx.tracker.Device#measureOnePointCON Device::measureOnePointCON
	/// @see smx.tracker.Device#measureOnePointREF Device::measureOnePointREF
	/// @see smx.tracker.Device#measureCrith Device::measureCrith @see
	/// smx.tracker.Device#measureFilteredCrith Device::measureFilteredCrith
	/// @see smx.tracker.Device#measureStdDevCrith Device::measureStdDevCrith
	/// @see smx.tracker.Device#measureMultiCrith Device::measureMultiCrith
	/// </remarks>
	public class MeasurePointData : JObject
	{
		/// <summary>
		/// Has no public constructor. Instances come only from existing Java references.
		/// </summary>
		private static readonly JClass classRef;
		private static readonly JIntMethod _status0;
		private static readonly JDoubleMethod _time1;
		private static readonly JDoubleMethod _distance2;
		private static readonly JDoubleMethod _zenith3;
		private static readonly JDoubleMethod _rotationB4;
		private static readonly JDoubleMethod _rotationC5;
		private static readonly JDoubleMethod _azimuth6;
		private static readonly JDoubleMethod _rotationA7;
		private static readonly JBooleanMethod _sixDofData8;
		private static readonly JObjectMethod _statistics9;

		/// <summary>
		/// The measurement data is accurate.
		/// </summary>
		public const int DATA_ACCURATE = 0;

		/// <summary>
		/// The measurement data may be inaccurate.
		/// </summary>
		public const int DATA_INACCURATE = 1;

		/// <summary>
		/// An error occurred while measuring the data.
		/// </summary>
		public const int DATA_ERROR = 2;

		static MeasurePointData()
		{
			classRef = JClass.forName("smx/tracker/MeasurePointData");
			_status0 = new JIntMethod(classRef, "status", "()I", false);
			_time1 = new JDoubleMethod(classRef, "time", "()D", false);
			_distance2 = new JDoubleMethod(classRef, "distance", "()D", false);
			_zenith3 = new JDoubleMethod(classRef, "zenith", "()D", false);
			_rotationB4 = new JDoubleMethod(classRef, "rotationB", "()D", false);
			_rotationC5 = new JDoubleMethod(classRef, "rotationC", "()D", false);
			_azimuth6 = new JDoubleMethod(classRef, "azimuth", "()D", false);
			_rotationA7 = new JDoubleMethod(classRef, "rotationA", "()D", false);
			_sixDofData8 = new JBooleanMethod(classRef, "sixDofData", "()Z", false);
			_statistics9 = new JObjectMethod(classRef, "statistics", "()Lsmx/tracker/MeasurePointStats;", false);
		}

		public MeasurePointData(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected MeasurePointData(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}

		/// <summary>
		/// Returns one of DATA_ACCURATE (0), DATA_INACCURATE (1) or DATA_ERROR (2). Callers should
		/// check it before using the coordinates.
		/// </summary>
		public int status()
		{
			return _status0.callInt(this);
		}

		public double time()
		{
			return (double) _time1.callDouble(this);
		}

		public double distance()
		{
			return (double) _distance2.callDouble(this);
		}

		public double zenith()
		{
			return (double) _zenith3.callDouble(this);
		}

		/// <summary>
		/// The rotation values are meaningful only when sixDofData() is true.
		/// </summary>
		public double rotationB()
		{
			return (double) _rotationB4.callDouble(this);
		}

		public double rotationC()
		{
			return (double) _rotationC5.callDouble(this);
		}

		public double azimuth()
		{
			return (double) _azimuth6.callDouble(this);
		}

		public double rotationA()
		{
			return (double) _rotationA7.callDouble(this);
		}

		/// <summary>
		/// Tells whether rotationA, rotationB and rotationC hold data.
		/// </summary>
		public bool sixDofData()
		{
			return _sixDofData8.callBoolean(this);
		}

		/// <summary>
		/// The cast assumes the Java result maps to a MeasurePointStats. If no statistics were
		/// requested, the result may not hold usable values.
		/// </summary>
		public MeasurePointStats statistics()
		{
			return (MeasurePointStats) _statistics9.callObject(this);
		}
	}
}
