/*
 * Represents one entry in the notification list. It holds the entry's type, text parts, date and
 * details, and provides the commands the entry's template binds to. Text and the severity flags
 * are recomputed through NotificationHelper on every read. The commands open an external link,
 * send navigation requests through the mediator, or run a license-update sequence. The owner
 * learns of closing through the Closed delegate.
 */
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Mediator.Requests;
using Velnonor.Licensing.Core.Mediator;
using Velnonor.Licensing.UI.Commands;
using Velnonor.Licensing.UI.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Velnonor.Licensing.UI.Helpers;
using Velnonor.Licensing.Core.Notifications;

namespace Velnonor.Licensing.UI.ViewModels
{
    public class NotificationViewModel
    {
        private readonly IMediator _mediator;
        /// <summary>
        /// A public delegate field rather than an event, so owners should add handlers with +=,
        /// since = replaces any handlers already attached.
        /// </summary>
        public EventHandler Closed;

        public int Id { get; set; }

        public NotificationType NotificationType { get; set; }
        public IEnumerable<string> TextData { get; set; }
        public DateTime Date { get; set; }
        public bool Read { get; set; }

        public INotificationDetails Details { get; set; }

        public DelegateCommand<string> UrlNavigateCommand { get; set; }

        public DelegateCommand<string> NavigateCommand { get; set; }

        public DelegateCommand<string> UpdateCommand { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// The notification's text as the tray shows it, filled from TextData and Date.
        /// </summary>
        public string Text => NotificationHelper.GetText(NotificationType, TextData, Date);

        public bool IsError => NotificationHelper.IsError(NotificationType);

        public bool IsWarning => NotificationHelper.IsWarning(NotificationType);

        public bool IsSuccess => NotificationHelper.IsSuccess(NotificationType);

        public NotificationViewModel(IMediator mediator)
        {
            _mediator = mediator;
            UrlNavigateCommand = new DelegateCommand<string>(UrlNavigate);
            NavigateCommand = new DelegateCommand<string>(Navigate);
            UpdateCommand = new DelegateCommand<string>(Update);
            CloseCommand = new DelegateCommand(Close);
        }

        /// <summary>
        /// Hands absolute URLs to the shell's default handler; any exception from launching is
        /// swallowed, so a broken link leaves the UI as it was.
        /// </summary>
        private void UrlNavigate(string url)
        {
            var uri = new Uri(url);
            if (uri.IsAbsoluteUri)
            {
                try
                {
                    Process.Start(new ProcessStartInfo(uri.AbsoluteUri)
                    {
                        UseShellExecute = true
                    });
                }
                catch
                {
                    // Suppress exception
                }
            }
        }

        private void Navigate(string pageName)
        {
            // The name must match an AppPage member name, case-sensitively, or the call does
            // nothing; a numeric string such as "3" also parses.
            if (Enum.TryParse(pageName, out AppPage page))
            {
                _mediator.Send(new NavigationRequest { Page = page });
            }
        }

        /// <summary>
        /// A blank or null id does nothing. Otherwise the order is: show the Licenses page,
        /// highlight and scroll to the element with that id, request its update, close the
        /// notifications panel, and finally raise Closed.
        /// </summary>
        private void Update(string id)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                return;
            }

            _mediator.Send(new NavigationRequest { Page = AppPage.Licenses });
            // HighlightMethod takes its type's default value.
            _mediator.Send(new HighlightRequest { ElementToHighlight = id, ScrollToElement = true, HighlightMethod = default });
            _mediator.Send(new UpdateRequest { LicenseId = id });
            _mediator.Send(new PanelRequest { Panel = MainWindowPanels.Notifications, Operation = PanelOperation.Close });
            Close();
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void Close() => Closed?.Invoke(this, EventArgs.Empty);
    }
}
