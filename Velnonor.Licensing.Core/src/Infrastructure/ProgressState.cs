/*
 * Progress snapshot: percentage, message and its type, plus flags for closing the window and
 * showing a support message.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public class ProgressState
    {
        /// <summary>
        /// Shorthand that leaves the support message hidden.
        /// </summary>
        public ProgressState(int percentage, string message, ProgressMessageType messageType, bool closeWindow) : this(percentage, message, messageType, closeWindow, false)
        {
        }

        public ProgressState(int percentage, string message, ProgressMessageType messageType, bool closeWindow, bool supportMessageIsVisible)
        {
            Percentage = percentage;
            Message = message;
            MessageType = messageType;
            CloseWindow = closeWindow;
            // A negative percentage means indeterminate: -1 gives IsDeterminate false, while 0 or
            // 50 give true. IsDeterminate is set only here, so later changes to Percentage do not
            // update it.
            IsDeterminate = percentage >= 0;
            SupportMessageIsVisible = supportMessageIsVisible;
        }

        public bool CloseWindow { get; set; }
        public int Percentage { get; set; }
        public string Message { get; set; }
        public bool IsDeterminate { get; set; }
        public bool SupportMessageIsVisible { get; set; }
        public ProgressMessageType MessageType { get; set; }
    }
}
