using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
	/// <summary>
	/// A pair of spherical points collected using automatic compensation.
	/// </summary>
	///
	/// <remarks>
	/// Class <code>SimplePointPairData</code> is a “character string”-like
	/// class that contains all of the information that you need to in order to
	/// specify the important parameters of automatic compensation.  These values
	/// are described in detail in the corresponding VELNONOR product manual and are
	/// not explained in further detail here.
	/// </remarks>
	///
	/// <seealso cref="smx.tracker.Device"/>
	public class SimplePointPairData : JObject
	{
		/// <summary>
		/// Holds two spherical points, each made of an azimuth, a distance and a zenith.
		/// </summary>
		private static readonly JClass classRef;
		private static readonly JConstructor _SimplePointPairData0;
		private static readonly JDoubleMethod _getFirstPointAzimuth2;
		private static readonly JDoubleMethod _getFirstPointDistance3;
		private static readonly JDoubleMethod _getSecondPointAzimuth4;
		private static readonly JDoubleMethod _getSecondPointDistance5;
		private static readonly JDoubleMethod _getSecondPointZenith6;
		private static readonly JDoubleMethod _getFirstPointZenith7;

		static SimplePointPairData()
		{
			classRef = JClass.forName("smx/tracker/SimplePointPairData");
			// The descriptor takes six doubles. The order in which the constructor fills the three
			// values of each point is set only by the Java class.
			_SimplePointPairData0 = new JConstructor(classRef, "(DDDDDD)V");
			_getFirstPointAzimuth2 = new JDoubleMethod(classRef, "getFirstPointAzimuth", "()D", false);
			_getFirstPointDistance3 = new JDoubleMethod(classRef, "getFirstPointDistance", "()D", false);
			_getSecondPointAzimuth4 = new JDoubleMethod(classRef, "getSecondPointAzimuth", "()D", false);
			_getSecondPointDistance5 = new JDoubleMethod(classRef, "getSecondPointDistance", "()D", false);
			_getSecondPointZenith6 = new JDoubleMethod(classRef, "getSecondPointZenith", "()D", false);
			_getFirstPointZenith7 = new JDoubleMethod(classRef, "getFirstPointZenith", "()D", false);
		}

		public SimplePointPairData(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected SimplePointPairData(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}

		/// <summary>
		/// The parameters are forwarded positionally. Their pairing to the getters below is decided
		/// by the Java constructor, not by this wrapper.
		/// </summary>
		public SimplePointPairData(double param0, double param1, double param2, double param3, double param4, double param5) : base(_SimplePointPairData0, param0, param1, param2, param3, param4, param5)
		{
		}

		/// <summary>
		/// The azimuth of the first point.
		/// </summary>
		public double getFirstPointAzimuth()
		{
			return (double) _getFirstPointAzimuth2.callDouble(this);
		}

		/// <summary>
		/// The distance of the first point.
		/// </summary>
		public double getFirstPointDistance()
		{
			return (double) _getFirstPointDistance3.callDouble(this);
		}

		/// <summary>
		/// The azimuth of the second point.
		/// </summary>
		public double getSecondPointAzimuth()
		{
			return (double) _getSecondPointAzimuth4.callDouble(this);
		}

		/// <summary>
		/// The distance of the second point.
		/// </summary>
		public double getSecondPointDistance()
		{
			return (double) _getSecondPointDistance5.callDouble(this);
		}

		/// <summary>
		/// The zenith of the second point.
		/// </summary>
		public double getSecondPointZenith()
		{
			return (double) _getSecondPointZenith6.callDouble(this);
		}

		/// <summary>
		/// The zenith of the first point.
		/// </summary>
		public double getFirstPointZenith()
		{
			return (double) _getFirstPointZenith7.callDouble(this);
		}
	}
}
