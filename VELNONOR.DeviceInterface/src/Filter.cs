using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
	/// <summary>
	/// Shows the current tracker filter instance.  The filter is active only
	/// when the Device.setFilter() method is called, and then it stays in
	/// effect until another filter is set.
	/// </summary>
	///
	/// <remarks>
	/// Class <code>Filter</code> is the base class for all of the accepted tracker
	/// filters defined within this class.  Filters are applied when the computer
	/// requests a measurement position and work like data averaging in order to
	/// eliminate noise or increase accuracy.  Please refer to the product user
	/// manual for descriptions of the built-in filters.
	/// </remarks>
	///
	/// <seealso cref="smx.tracker.AdaptiveFilter"/>
	/// <seealso cref="smx.tracker.AverageFilter"/>
	/// <seealso cref="smx.tracker.Device"/>
	/// <seealso cref="smx.tracker.InterpolationFilter"/>
	/// <seealso cref="smx.tracker.NullFilter"/>
	/// <seealso cref="smx.tracker.StdDevFilter"/>
	public abstract class Filter : JObject
	{
		/// <summary>
		/// Abstract base of the filter wrappers. Each subclass resolves its own Java class handle
		/// and equals handle.
		/// </summary>
		public Filter(IntPtr jniInstance) : base(jniInstance)
		{
		}

		/// <summary>
		/// Subclasses pass their own constructor handle, along with args that match its descriptor.
		/// </summary>
		protected Filter(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}
	}
}
