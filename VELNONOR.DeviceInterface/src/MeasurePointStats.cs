using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
	/// <summary>
	/// Represents the measurement quality for a given measurement result.  Object
	/// contains standard deviations of encoder/motor data and reciprocal
	/// measurement of point result.
	/// </summary>
	///
	/// <remarks>
	/// Note: As the laser tracker data is captured by the encoders rather than the
	/// structure of the device, the statistical values here are for the encoders
	/// rather than the structure.  Users need to apply knowledge of the
	/// stochastics of the tracker to their calculations to determine a given
	/// structural statistical model.
	///
	/// Class <code>MeasurePointStats</code> is a “character string”-like class
	/// that contains multiple options to describe a given measurement quality.
	/// The physical model and theory of operation for the measurement is that of
	/// a spherical coordinate system with the beam direction encoders determining
	/// the angular positions and the laser interferometer/Distance Module
	/// determining the radial distance.
	///
	/// Standard deviation and reciprocal measurement are options of the object
	/// class.  The user must use <code>isNull()</code> to determine which option
	/// is currently represented.  Null is the value returned for either the
	/// standard deviation or reciprocal measurement method that are unrequested
	/// or cannot be attributed for the associated measurement.
	///
	/// Note: Reciprocal measurements are not currently supported for the 6.x
	/// version line.  Attempting to use <code>measureReciprocalCrith</code> will
	/// result in a <code>Device.ConfigurationException</code>.
	///
	/// See also: <code>Device.measureCrith</code>,
	/// <code>Device.measureStdDevCrith</code>.
	/// </remarks>
	public abstract class MeasurePointStats : JObject
	{
		/// <summary>
		/// Abstract base returned by MeasurePointData.statistics(). Callers downcast it, for
		/// example to MeasurePointStdDev, to read the values.
		/// </summary>
		public MeasurePointStats(IntPtr jniInstance) : base(jniInstance)
		{
		}

		/// <summary>
		/// Subclasses construct the Java object through their own constructor handle.
		/// </summary>
		protected MeasurePointStats(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}
	}
}
