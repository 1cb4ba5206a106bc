using System;

namespace VELNONOR.Licensing.ManagerTool.ToolApi
{
	/// <summary>
	/// The type of background event that occurred
	/// </summary>
    public enum BackgroundEventType
    {
        SevereLicenseLost,
        SevereDeviceLost,
        IdleTimeout,
		SevereLicenseIssue
    }

	/// <summary>
	/// The object Tool.OnBackgroundEvent subscribers will receive
	/// </summary>
	public class BackgroundEvent
	{
		/// <summary>
		/// The type of background event
		/// </summary>
		public BackgroundEventType EventType { get; }

        /// <summary>
        /// Info about the event
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// Create a background event object
        /// </summary>
        /// <param name="eventType">Type of background event</param>
        /// <param name="message">Info about the event</param>
        public BackgroundEvent(BackgroundEventType eventType, string message)
        {
            Message = message;
            EventType = eventType;
        }
    }
}
