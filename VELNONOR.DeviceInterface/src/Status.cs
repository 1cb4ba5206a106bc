using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
	/// <summary>
	/// Represents the state changes of the number of operations that the tracker
	/// monitors.  Status messages are generated on an immediate basis, and to be
	/// accepted via callbacks registered by the client application with the
	/// <code>Device</code> object.
	/// </summary>
	///
	/// <remarks>
	/// Class <code>Status</code> contains all of the details of a unique status
	/// message, including the tracker specific message, a boolean to indicate
	/// whether the condition is true or false, the type of status, the time
	/// stamp of the message, and any other useful information.
	/// </remarks>
	///
	/// <seealso cref="smx.tracker.AsyncMsg"/>
	/// <seealso cref="smx.tracker.Device"/>
	public class Status : AsyncMsg
	{
		/// <summary>
		/// The handles are shared static state and are resolved once per type.
		/// </summary>
		private static readonly JClass classRef;
		private static readonly JConstructor _Status0;
		private static readonly JStringMethod _getTrackerSpecifics0;
		private static readonly JBooleanMethod _getState1;
		private static readonly JIntMethod _getID2;
		private static readonly JIntMethod _getCode3;
		private static readonly JDoubleMethod _getTimeStamp4;

		/// <summary>
		/// The status condition is not known to the client application.
		/// </summary>
		public const int UNKNOWN = 0;

		/// <summary>
		/// The status; the tracker is currently measuring.
		/// </summary>
		public const int MEASURING = 1;

		/// <summary>
		/// The tracker has to be shown home or otherwise have its distance set.
		/// </summary>
		public const int NEED_DISTANCE_RESET = 2;

		/// <summary>
		/// The status; the tracker is unlocked.
		/// </summary>
		public const int LASER_NOT_LOCKED = 3;

		/// <summary>
		/// The status; the isolator is out of range.
		/// </summary>
		public const int ISOLATOR_OUT_OF_RANGE = 4;

		/// <summary>
		/// The tracker has detected a problem with weather data and is using
		/// default data.  Verify that weather data is being transferred to the
		/// tracker by the application..  Weather data need not be transferred while
		/// performing this step.
		/// </summary>
		public const int BAD_WEATHER_DATA = 5;

		/// <summary>
		/// The tracker motors are off.  You need to send a release brake command;
		/// this is required only if you have turned the tracker motors off.
		/// </summary>
		public const int MOTORS_OFF = 6;

		/// <summary>
		/// The target is marginal.  The target needs to be replaced.
		/// </summary>
		public const int MARGINAL_TARGET = 7;

		/// <summary>
		/// The laser beam is not reaching the target.  Verify line-of-sight from
		/// tracker to target.
		/// </summary>
		public const int IFM_DROPOUT = 8;

		/// <summary>
		/// The distance meter has dropped out.  Verify line-of-sight from tracker
		/// to target.
		/// </summary>
		public const int ADM_DROPOUT = 9;

		/// <summary>
		/// The target is moving too quickly - move it slower.
		/// </summary>
		public const int HIGH_RADIAL_SPEED = 10;

		/// <summary>
		/// The target is not in the measurement range of the tracker.  Move
		/// tracker to target.
		/// </summary>
		public const int NO_TARGET = 11;

		/// <summary>
		/// The beam is searching for the target.  Wait for the condition to
		/// clear.
		/// </summary>
		public const int SEARCHING_FOR_TARGET = 12;

		/// <summary>
		/// Beam path door is closed.
		/// </summary>
		public const int SHUTTER_CLOSED = 13;

		/// <summary>
		/// The laser is off.  Hit the power on button.
		/// </summary>
		public const int LASER_OFF = 14;

		/// <summary>
		/// The tracker is in level according to the on-board inclinometer.  This
		/// is an informational message.
		/// </summary>
		public const int LEVEL_ENABLED = 15;

		/// <summary>
		/// The tracker position as reported by the motor encoders is inaccurate.
		/// </summary>
		public const int MOTOR_POSITION_INACCURATE = 16;

		/// <summary>
		/// The tracker has been moved using the joystick.
		/// </summary>
		public const int MANUAL_POSITION_CHANGE = 17;

		/// <summary>
		/// The tracker clock in not set.
		/// </summary>
		public const int CLOCK_SET_PENDING = 18;

		/// <summary>
		/// The tracker moving close to low physical azimuth stop and may reset
		/// soon.  Client application should initiate a go-to command.
		/// </summary>
		public const int CLOSE_TO_LOW_PHYSICAL_STOP = 19;

		/// <summary>
		/// The tracker moving close to high physical azimuth stop and may reset
		/// soon.  Client application should initiate a go-to command.
		/// </summary>
		public const int CLOSE_TO_HIGH_PHYSICAL_STOP = 20;

		/// <summary>
		/// The distance meter measurement data may be inaccurate.  Sight the
		/// HOME location and perform an Auto Adjustment.
		/// </summary>
		public const int ADM_INACCURATE = 21;

		/// <summary>
		/// The license expired.  Contact VELNONOR.
		/// </summary>
		public const int LICENSE_EXPIRED = 22;

		/// <summary>
		/// The tracker motor smart warm-up has been triggered.
		/// </summary>
		public const int SMART_WARM_UP_IN_PROGRESS = 23;

		/// <summary>
		/// The tracker requests that the user initiate an auto-adjust operation.
		/// </summary>
		public const int NEED_AUTO_ADJUST = 24;

		static Status()
		{
			classRef = JClass.forName("smx/tracker/Status");
			// The descriptor "(IZDILjava/lang/String;)V" means int, boolean, double, int, String.
			// The public constructor below follows that order.
			_Status0 = new JConstructor(classRef, "(IZDILjava/lang/String;)V");
			_getTrackerSpecifics0 = new JStringMethod(classRef, "getTrackerSpecifics", "()Ljava/lang/String;", false);
			_getState1 = new JBooleanMethod(classRef, "getState", "()Z", false);
			_getID2 = new JIntMethod(classRef, "getID", "()I", false);
			_getCode3 = new JIntMethod(classRef, "getCode", "()I", false);
			_getTimeStamp4 = new JDoubleMethod(classRef, "getTimeStamp", "()D", false);
		}

		public Status(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected Status(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}

		/// <summary>
		/// The C# bool is marshalled to the Java boolean in the second slot. The double that
		/// follows is in the third slot.
		/// </summary>
		public Status(int param0, bool param1, double param2, int param3, string param4) : base(_Status0, param0, param1, param2, param3, param4)
		{
		}

		/// <summary>
		/// Returns the tracker specific description of the status message, if one
		/// has been provided.
		///
		/// Caution: The string content is dependent on the tracker being used and
		/// may vary between tracker firmware releases.
		/// </summary>
		public string getTrackerSpecifics()
		{
			return _getTrackerSpecifics0.callString(this);
		}

		/// <summary>
		/// Returns the state of the indicator (conveying that the condition has
		/// occurred).
		/// </summary>
		public bool getState()
		{
			// Tells whether the condition named by getCode() is now set or has cleared. The same
			// code can therefore arrive once with true and later with false.
			return _getState1.callBoolean(this);
		}

		/// <summary>
		/// Returns the category code.
		/// </summary>
		public int getID()
		{
			// This is the category code. The constants above are compared against getCode(), not
			// against this value.
			return _getID2.callInt(this);
		}

		/// <summary>
		/// Returns an integer code for the message type.
		/// </summary>
		public int getCode()
		{
			// The constants run from 0 to 24 with no gaps. Any other value has no constant here.
			return _getCode3.callInt(this);
		}

		/// <summary>
		/// Returns the time stamp value (seconds since January 1, 1970).
		/// </summary>
		public double getTimeStamp()
		{
			return (double) _getTimeStamp4.callDouble(this);
		}
	}
}
