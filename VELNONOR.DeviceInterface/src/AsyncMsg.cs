using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
	/// <summary>
	/// Represents an asynchronous message that the tracker generates on a
	/// regular basis.  These messages are to be accepted via callbacks that
	/// are set by the client application.  Each callback receives one message
	/// type, and different message types can have different periodicity.
	/// </summary>
	///
	/// <remarks>
	/// Class <code>AsyncMsg</code> is the abstract base class for all
	/// asynchronous messages.  Depending on the configuration and current
	/// conditions of the laser tracker, it can generate messages such as an
	/// Alarm or a <code>Status</code> message.  It has nothing internal to it
	/// except for the type of message it is.
	/// </remarks>
	///
	/// <seealso cref="smx.tracker.Alarm"/>
	/// <seealso cref="smx.tracker.Change"/>
	/// <seealso cref="smx.tracker.Diagnostic"/>
	/// <seealso cref="smx.tracker.Status"/>
	public abstract class AsyncMsg : JObject
	{
		/// <summary>
		/// Wraps an existing Java message object. The abstract base resolves no class handle of its
		/// own, so each subclass resolves its own.
		/// </summary>
		public AsyncMsg(IntPtr jniInstance) : base(jniInstance)
		{
		}

		/// <summary>
		/// Used by subclasses to construct a new Java message through their own constructor handle.
		/// </summary>
		protected AsyncMsg(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}
	}
}
