/*
 * Runs a countdown page for a trial extension request, which ends by opening the WizardViewModel's
 * extension link. RequestTrialExtension resets the page, builds a one-second DispatcherTimer and
 * runs the view model's StartTrialCommand. Every tick shows the current count and then lowers it.
 * Once the count drops below zero, the same completion routine runs that the hyperlink uses.
 * Unloading, Back and Close call that routine as cancelled, which stops the timer without opening
 * the link. The timer field and the counter are the state these methods share.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using Velnonor.Licensing.Ux.Properties;
using Velnonor.Licensing.Ux.ViewModels;

namespace Velnonor.Licensing.Ux.Views.TrialWorkflow
{
    /// <summary>
    /// Interaction logic for TrialExtensionRequestControl.xaml
    /// </summary>
    public partial class TrialExtensionRequestControl
    {
        /// <summary>
        /// Seconds left to show in the countdown text; ResetUserControl sets it back to 9 before
        /// each run, and it goes below zero on the tick that ends the countdown.
        /// </summary>
        private int _iterations = 9;
        /// <summary>
        /// Non-null only while a countdown is running; the completion routine stops it and sets it
        /// to null, so calling that routine again does nothing to the timer.
        /// </summary>
        private DispatcherTimer _dispatcherTimer;

        public TrialExtensionRequestControl()
        {
            Loaded += OnControlLoaded;
            Unloaded += OnControlUnloaded;
            InitializeComponent();
        }

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {            
        }

        /// <summary>
        /// Replaces the countdown text with the expiration message.
        /// </summary>
        private void OnTrialActivationFailed(object sender, RoutedEventArgs e)
        {
            RedirectionInfo.Visibility = Visibility.Hidden;
            TextExpirationInfo.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Leaving the page counts as a cancel: the timer stops and no browser is opened.
        /// </summary>
        private void OnControlUnloaded(object sender, RoutedEventArgs e)
        {
            worker_RunWorkerCompleted(null, new RunWorkerCompletedEventArgs(null, null, true));
        }

        private void OnNextButtonClick(object sender, RoutedEventArgs e)
        {
            NextButtonClicked?.Invoke(this, e);
        }

        private void OnBackButtonClick(object sender, RoutedEventArgs e)
        {
            BackButtonClicked?.Invoke(this, e);
            // The event is raised first, and then the countdown is cancelled so the link does not
            // open after the user has gone back.
            worker_RunWorkerCompleted(null, new RunWorkerCompletedEventArgs(null, null, true));
        }

        private void OnCloseButtonClicked(object sender, EventArgs e)
        {
            CloseButtonClicked?.Invoke(sender, e);
            worker_RunWorkerCompleted(null, new RunWorkerCompletedEventArgs(null, null, true));
        }

        public event EventHandler BackButtonClicked;
        public event EventHandler NextButtonClicked;
        public event EventHandler CloseButtonClicked;

        private void OnNavigate(object sender, RequestNavigateEventArgs e)
        {                        
            // Clicking the link finishes the countdown at once as not cancelled, so the extension
            // link opens without waiting.
            worker_RunWorkerCompleted(null, new RunWorkerCompletedEventArgs(null, null, false));

            // Marking the routed event handled keeps it from going any further.
            e.Handled = true;
        }

        public void RequestTrialExtension()
        {
            // Resetting first puts the text back to 9 and hides both warnings from any earlier
            // attempt.
            ResetUserControl();

            _dispatcherTimer = new DispatcherTimer();
            _dispatcherTimer.Tick += OnDispatcherTimerTick;
            // One tick per second: ticks one to ten show 9 down to 0, and the eleventh sees -1 and
            // ends the countdown.
            _dispatcherTimer.Interval = new System.TimeSpan(0, 0, 1);


            var thread = new Thread(() =>
            {
                _dispatcherTimer.Start();  
            });
            thread.Start();
            ((WizardViewModel)DataContext).StartTrialCommand.Execute(null);
        }

        private void ResetUserControl()
        {
            RedirectionInfo.Visibility = Visibility.Visible;
            NoConnectionToServerWarning.Visibility = Visibility.Hidden;
            TextExpirationInfo.Visibility = Visibility.Hidden;
            _iterations = 9;
            // The countdown text shows 9 right away, before the first tick, which shows 9 again.
            RedirectionInfo.Text = string.Format(Properties.Resources.LicensingWizard_ExtensionRedirectionInfo, _iterations);
        }

        /// <summary>
        /// Every exit from the countdown goes through here, with the cancelled flag choosing
        /// between stopping quietly and opening the link. The calls in this class pass no error, so
        /// that flag alone decides the result.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The text is forced to 0 whichever way the countdown ended, including a click on the
            // link partway through.
            RedirectionInfo.Text = string.Format(Properties.Resources.LicensingWizard_ExtensionRedirectionInfo, "0");
            _dispatcherTimer?.Stop(); _dispatcherTimer = null;

            if (e.Error == null)
            {
                if (!e.Cancelled)
                {
                    string uri = ((WizardViewModel)DataContext).TrialExtensionRequestLink;
                    // An empty or missing link opens nothing; otherwise the shell opens it in the
                    // system's default handler, usually the browser.
                    if (!string.IsNullOrEmpty(uri)) Process.Start(new ProcessStartInfo(uri) { UseShellExecute = true });
                }

            }
            else
            {
                NoConnectionToServerWarning.Visibility = Visibility.Visible;
            }
        }

        private void OnDispatcherTimerTick(object sender, EventArgs e)
        {
            // The counter is reported before it is lowered, so a counter of 0 still shows 0 and
            // the next tick reports -1.
            OnProgressChanged(this, new ProgressChangedEventArgs(_iterations, null));
            _iterations--;
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A negative count means the countdown is over; it finishes as not cancelled, which
            // opens the link, and the text is not updated.
            if (e.ProgressPercentage < 0)
            {
                worker_RunWorkerCompleted(null, new RunWorkerCompletedEventArgs(null, null, false));
                return;
            }
            RedirectionInfo.Text = string.Format(Properties.Resources.LicensingWizard_ExtensionRedirectionInfo, e.ProgressPercentage);
        }
    }
}
