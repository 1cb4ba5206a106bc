using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
	/// <summary>
	/// Represents the periodic diagnostic message that the tracker generates on
	/// an immediate basis.  Diagnostic messages are to be accepted via
	/// callbacks registered by the client application with the <code>Device</code>
	/// object.
	/// </summary>
	///
	/// <remarks>
	/// Class <code>Diagnostic</code> contains all of the details of a unique
	/// diagnostic message, including type, category, generation time, and any
	/// other information the vendor saw fit to include.
	/// </remarks>
	///
	/// <seealso cref="smx.tracker.AsyncMsg"/>
	/// <seealso cref="smx.tracker.Device"/>
	public class Diagnostic : AsyncMsg
	{
		/// <summary>
		/// The JNI handles are static and shared by all instances. They are resolved once when the
		/// type is first used.
		/// </summary>
		private static readonly JClass classRef;
		private static readonly JConstructor _Diagnostic0;
		private static readonly JStringMethod _getTrackerSpecifics0;
		private static readonly JIntMethod _getID1;
		private static readonly JIntMethod _getCode2;
		private static readonly JDoubleMethod _getTimeStamp3;

		/// <summary>
		/// The diagnostic message does not arise from any known condition.
		/// </summary>
		public const int UNKNOWN = 0;

		/// <summary>
		/// Positioning failure.  Verify sight-orientation settings.
		/// </summary>
		public const int POSITION_FAILURE = 1;

		/// <summary>
		/// Tracker signal processing was reset.
		/// </summary>
		public const int DEVICE_RESET = 2;

		/// <summary>
		/// Tracker signal processing was terminated due to failure.
		/// </summary>
		public const int DEVICE_FAILED = 3;

		/// <summary>
		/// The internal real-time clock was reset.
		/// </summary>
		public const int REAL_TIME_CLOCK_RESET = 4;

		/// <summary>
		/// The internal real-time clock is not set.
		/// </summary>
		public const int REAL_TIME_CLOCK_NOT_SET = 5;

		/// <summary>
		/// The default device configuration has been loaded.
		/// Tracker specifics explains what happened.
		/// </summary>
		public const int DEFAULT_CONFIGURATION_LOADED = 6;

		/// <summary>
		/// The tracker doesn't have any encoder maps.
		/// </summary>
		public const int NO_ENCODER_MAPS = 7;

		/// <summary>
		/// An unknown internal failure has occurred.
		/// </summary>
		public const int INTERNAL_FAILURE = 8;

		static Diagnostic()
		{
			classRef = JClass.forName("smx/tracker/Diagnostic");
			// The descriptor "(IDILjava/lang/String;)V" fixes the order int, double, int, String.
			// The public constructor must pass its arguments in that same order.
			_Diagnostic0 = new JConstructor(classRef, "(IDILjava/lang/String;)V");
			_getTrackerSpecifics0 = new JStringMethod(classRef, "getTrackerSpecifics", "()Ljava/lang/String;", false);
			_getID1 = new JIntMethod(classRef, "getID", "()I", false);
			_getCode2 = new JIntMethod(classRef, "getCode", "()I", false);
			_getTimeStamp3 = new JDoubleMethod(classRef, "getTimeStamp", "()D", false);
		}

		public Diagnostic(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected Diagnostic(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}

		/// <summary>
		/// The arguments are forwarded positionally to the descriptor above. Reordering them here
		/// would call the Java constructor with values in the wrong slots.
		/// </summary>
		public Diagnostic(int param0, double param1, int param2, string param3) : base(_Diagnostic0, param0, param1, param2, param3)
		{
		}

		/// <summary>
		/// Returns the tracker specific message, if one has been provided.
		///
		/// Caution: The string content is dependent on the tracker being used and
		/// may vary between tracker firmware releases.
		/// </summary>
		public string getTrackerSpecifics()
		{
			return _getTrackerSpecifics0.callString(this);
		}

		/// <summary>
		/// Returns the diagnostic message category code.
		/// </summary>
		public int getID()
		{
			// This is the category code and is separate from getCode(). The list of constants
			// above applies to getCode().
			return _getID1.callInt(this);
		}

		/// <summary>
		/// Returns an integer code taken from the list of diagnostic messages
		/// above.
		/// </summary>
		public int getCode()
		{
			// Callers should compare the result against the constants above. A value outside 0 to
			// 8 has no constant here.
			return _getCode2.callInt(this);
		}

		/// <summary>
		/// Returns the time stamp value (seconds since January 1, 1970).
		/// </summary>
		public double getTimeStamp()
		{
			// Returned as a double of seconds, so fractions of a second are kept. For example, 1.5
			// means 1.5 seconds after the epoch.
			return (double) _getTimeStamp3.callDouble(this);
		}
	}
}
