using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
	/// <summary>
	/// Represents the temperature conditions of the internal structure of the
	/// tracker as reported by the onboard sensors.  The structure used within
	/// the laser trackers is complex and some locations have more influence on
	/// the structure overall than others.  Sensors are located throughout the
	/// device to accurately measure the average material temperature.  The
	/// temperature gradients can be measured and used as additional data to
	/// compute the expected deviation relative an initial status reference.
	/// </summary>
	///
	/// <remarks>
	/// Class <code>MaterialTemperatureData</code> is a “character string”-like
	/// class that contains multiple options to describe average material
	/// temperature influence on internal gauging structure dimensions.  The
	/// physical model of operation for the dimensional changes is that of a
	/// zenith arm being a rigid body and the laser tracker measurement range
	/// being based on the distance from the zenith pivot center to the center of
	/// a spherical target mounted coincident with the 0,0,0 of a standard
	/// reference frame tooling ball used by the tracker (for example, a standard
	/// 1.5” reference frame ball on a top bisector ball mount).  The
	/// thermal coefficients of expansion for the null bar and zenith arm are
	/// known physical properties and the sensors report average temperature for
	/// each (multiple sensors are used for both).
	///
	/// To determine the projected error for a given measurement length and
	/// multi-positional grid (a common initial status condition) a user must
	/// compare a measured object to a status value and eliminate temperature and
	/// longitudinal gravity induced variances (using mechanical methods preferred
	/// within the tracker).  The tracker software computes the estimated
	/// effective temperature from the sensors mounted in the laser tracker
	/// gauging structure and the given average temperature is only valid for the
	/// gauging structure.  Users need to apply knowledge of coefficients of
	/// expansion and gravity influence to their calculations to determine a given
	/// structural statistical model:
	///
	/// Length0[1 + Ac(T0 - T) + Agh]<br> <code>A, Coefficient of expansion
	/// Can be projected for structural deviations<br> c, Carbon (zenith arm)
	/// expansion coefficient<br> g, Gravity impact on structure<br>
	/// h, Height - 0 being level to the IFM<br> Ai, Invar (null ball area)
	/// expansion coefficient<br> T, Measured temperature<br> T0, Initial
	/// temperature</code>
	///
	/// See also: <code>Device.query_material_temp</code>.
	/// </remarks>
	public class MaterialTemperatureData : JObject
	{
		/// <summary>
		/// Read-only. It has no public constructor and wraps only existing Java references.
		/// </summary>
		private static readonly JClass classRef;
		private static readonly JIntMethod _numSensors0;
		private static readonly JDoubleMethod _temperature1;

		static MaterialTemperatureData()
		{
			classRef = JClass.forName("smx/tracker/MaterialTemperatureData");
			_numSensors0 = new JIntMethod(classRef, "numSensors", "()I", false);
			_temperature1 = new JDoubleMethod(classRef, "temperature", "()D", false);
		}

		public MaterialTemperatureData(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected MaterialTemperatureData(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}

		/// <summary>
		/// Returns the total number of sensors used in computing the average temperature.
		/// </summary>
		public int numSensors()
		{
			// The average from temperature() is taken over this many sensors. For example, with 4
			// sensors reading 20, 20, 21 and 21, the average is 20.5.
			return _numSensors0.callInt(this);
		}

		/// <summary>
		/// Returns the computed average temperature from all sensors.
		/// </summary>
		public double temperature()
		{
			return (double) _temperature1.callDouble(this);
		}
	}
}
