/*
 * Carries one progress update (percentage, message, message type, whether to close the window and
 * whether to show the support message) reported through IProgress<ProgressState> by the task
 * contexts.
 */
using Velnonor.Licensing.Ux.ViewModels;
using System.Windows;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    public class ProgressState
    {
        public ProgressState(int percentage, string message, ProgressMessageType messageType, bool closeWindow)
        {
            Percentage = percentage;
            Message = message;
            MessageType = messageType;
            CloseWindow = closeWindow;
            // A negative percentage marks the bar indeterminate: -1 gives IsDeterminate false,
            // while 0 stays determinate.
            IsDeterminate = percentage >= 0;
            SupportMessageIsVisible = false;
        }

        public ProgressState(int percentage, string message, ProgressMessageType messageType, bool closeWindow,
            bool supportMessageIsVisible)
            : this(percentage, message, messageType, closeWindow)
        {
            // Runs after the chained constructor, so it overrides the false default set there.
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
