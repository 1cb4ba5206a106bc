using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
	/// <summary>
	/// The result of a tracker MPE test.
	/// </summary>
	///
	/// <remarks>
	/// Class <code>MPEResultsData</code> is a “character string”-like class that
	/// returns multiple options to describe the results of a Maximum Permissible
	/// Error test.
	///
	/// The MPE test is performed with a calibrated external length standard that
	/// the tracker measures in both vertical and horizontal orientations.
	/// </remarks>
	///
	/// <seealso cref="smx.tracker.Device"/>
	public class MPEResultsData : JObject
	{
		/// <summary>
		/// Read-only wrapper. Each value comes from the Java object on every call.
		/// </summary>
		private static readonly JClass classRef;
		private static readonly JDoubleMethod _error0;
		private static readonly JDoubleMethod _mpe1;
		private static readonly JDoubleMethod _errorAsPercentageMPE2;
		private static readonly JBooleanMethod _meetsTrackerSpecification3;

		static MPEResultsData()
		{
			classRef = JClass.forName("smx/tracker/MPEResultsData");
			_error0 = new JDoubleMethod(classRef, "error", "()D", false);
			_mpe1 = new JDoubleMethod(classRef, "mpe", "()D", false);
			_errorAsPercentageMPE2 = new JDoubleMethod(classRef, "errorAsPercentageMPE", "()D", false);
			_meetsTrackerSpecification3 = new JBooleanMethod(classRef, "meetsTrackerSpecification", "()Z", false);
		}

		public MPEResultsData(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected MPEResultsData(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}

		/// <summary>
		/// The absolute error, it is the difference between the measured value and the externally true measured value.  This value comes directly from the tracker.
		/// </summary>
		public double error()
		{
			return (double) _error0.callDouble(this);
		}

		/// <summary>
		/// The Maximum Permissible Error (MPE) the tracker is being tested against.  This value comes directly from the tracker.
		/// </summary>
		public double mpe()
		{
			return (double) _mpe1.callDouble(this);
		}

		/// <summary>
		/// The ratio of the error over the Maximum Permissible Error.
		/// </summary>
		public double errorAsPercentageMPE()
		{
			// This is the ratio of error() to mpe(). For example, an error of 0.02 against an MPE
			// of 0.04 gives 0.5.
			return (double) _errorAsPercentageMPE2.callDouble(this);
		}

		/// <summary>
		/// Shows if the error ratio (errAsPercentMPE) is inside the tracker under test specifications.
		/// </summary>
		public bool meetsTrackerSpecification()
		{
			// Computed on the Java side. This method does no comparison of its own.
			return _meetsTrackerSpecification3.callBoolean(this);
		}
	}
}
