using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
	/// <summary>
	/// Represents the orientation of the tracker as reported by the on-board
	/// gauging sensors.  The structure used within the laser trackers may be
	/// inclinated and compensated using an onboard gravity sensor, and if so must
	/// be identified in dimensional measurements.  The tracker outputs X, Y, or Z
	/// vector measurements.
	/// </summary>
	///
	/// <remarks>
	/// Class <code>LevelData</code> is a “character string”-like class that
	/// contains the tracker's inclinometer data.  These options describe
	/// inverse rotations of the three axes from an origin state based on the
	/// observed orientation of the device per gravity (the nadir of the earth for
	/// the position of the tracker when utilized).  For example, the structural
	/// lean is being compensated in the reported y direction because the tracker
	/// structural top edge is inclined towards the reference direction by y, but
	/// assumed zero in z and x.  The math required for the tracker gauging
	/// structure is in the form of a unit-quaternion used within the device's
	/// embedded soft-ware level compensation routine.
	/// </remarks>
	///
	/// <seealso cref="smx.tracker.Device"/>
	public class LevelData : JObject
	{
		/// <summary>
		/// Read-only. The three rotation values are read from the Java object on each call.
		/// </summary>
		private static readonly JClass classRef;
		private static readonly JDoubleMethod _getRX0;
		private static readonly JDoubleMethod _getRY1;
		private static readonly JDoubleMethod _getRZ2;

		static LevelData()
		{
			classRef = JClass.forName("smx/tracker/LevelData");
			_getRX0 = new JDoubleMethod(classRef, "getRX", "()D", false);
			_getRY1 = new JDoubleMethod(classRef, "getRY", "()D", false);
			_getRZ2 = new JDoubleMethod(classRef, "getRZ", "()D", false);
		}

		public LevelData(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected LevelData(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}

		/// <summary>
		/// Each getter makes a separate JNI call. Reading all three values takes three calls.
		/// </summary>
		public double getRX()
		{
			return (double) _getRX0.callDouble(this);
		}

		public double getRY()
		{
			return (double) _getRY1.callDouble(this);
		}

		public double getRZ()
		{
			return (double) _getRZ2.callDouble(this);
		}
	}
}
