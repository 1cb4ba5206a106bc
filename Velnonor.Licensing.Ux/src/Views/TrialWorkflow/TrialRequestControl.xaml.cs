/*
 * Runs the countdown page for a first trial request, which ends by opening the WizardViewModel's
 * trial link. RequestTrial resets the page, builds a one-second DispatcherTimer and executes the
 * view model's StartTrialCommand. Each tick reports the counter and then decrements it. A negative
 * value, or a click on the page's hyperlink, ends the countdown as not cancelled and opens the
 * link. Unload, Back and Close end it as cancelled, which only stops the timer. The counter and
 * timer fields are shared by all of these paths.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using Velnonor.Licensing.Ux.Helpers;
using Velnonor.Licensing.Ux.Properties;
using Velnonor.Licensing.Ux.ViewModels;

namespace Velnonor.Licensing.Ux.Views.TrialWorkflow
{
    /// <summary>
    /// Interaction logic for TrialRequestControl.xaml
    /// </summary>
    public partial class TrialRequestControl
    {
        /// <summary>
        /// Countdown value in seconds; reset to 9 for each request and reaches -1 on the tick that
        /// finishes the countdown.
        /// </summary>
        private int _iterations = 9;
        /// <summary>
        /// Holds the running timer; set to null whenever the countdown finishes, which makes later
        /// completion calls harmless.
        /// </summary>
        private DispatcherTimer _dispatcherTimer;

        public TrialRequestControl()
        {
            Loaded += OnControlLoaded;
            Unloaded += OnControlUnloaded;            
            InitializeComponent();
        }

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Hides the countdown and shows the expiration message in its place.
        /// </summary>
        private void OnTrialActivationFailed(object sender, RoutedEventArgs e)
        {
            RedirectionInfo.Visibility = Visibility.Hidden;
            TextExpirationInfo.Visibility = Visibility.Visible;
        }

        private void OnControlUnloaded(object sender, RoutedEventArgs e)
        {
            // Unloading ends the countdown as cancelled so the trial link is never opened for a
            // page that is gone.
            worker_RunWorkerCompleted(null, new RunWorkerCompletedEventArgs(null, null, true));
        }

        private void OnNextButtonClick(object sender, RoutedEventArgs e)
        {
            NextButtonClicked?.Invoke(this, e);
        }

        private void OnBackButtonClick(object sender, RoutedEventArgs e)
        {
            BackButtonClicked?.Invoke(this, e);
            // Back is reported to listeners and then the countdown is cancelled, stopping the
            // timer before it can open the link.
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
            // A click on the hyperlink skips the rest of the countdown and completes as not
            // cancelled, which opens the trial link now.
            worker_RunWorkerCompleted(null, new RunWorkerCompletedEventArgs(null, null, false));

            // Handled is set so the routed event goes no further.
            e.Handled = true;
        }

        public void RequestTrial()
        {
            // Any earlier run's warnings are hidden and the counter and text go back to 9.
            ResetUserControl();

            _dispatcherTimer = new DispatcherTimer();
            _dispatcherTimer.Tick += OnDispatcherTimerTick;
            // At one tick per second, the text reads 9 through 0 over the first ten ticks, and the
            // eleventh tick completes the countdown.
            _dispatcherTimer.Interval = new TimeSpan(0, 0, 1);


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
            // The text shows 9 before any tick has fired.
            RedirectionInfo.Text = string.Format(Properties.Resources.LicensingWizard_RedirectionInfo, _iterations);
        }

        /// <summary>
        /// Both the cancel and completion paths meet here: the text is set to 0 and the timer
        /// stopped, and only a non-cancelled completion opens the link. No caller in this class
        /// supplies an error.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RedirectionInfo.Text = string.Format(Properties.Resources.LicensingWizard_RedirectionInfo, "0");
            _dispatcherTimer?.Stop(); _dispatcherTimer = null;

            if (e.Error == null)
            {
                if (!e.Cancelled)
                {
                    string uri = ((WizardViewModel)DataContext).TrialRequestLink;
                    // With UseShellExecute the link is opened by the shell's default handler; a
                    // null or empty link is skipped.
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
            // Reports before decrementing: a counter of 0 is shown as 0, and the next tick sends
            // -1.
            OnProgressChanged(this, new ProgressChangedEventArgs(_iterations, null));
            _iterations--;
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Once the count is below zero the countdown finishes as not cancelled, opening the
            // trial link, and no further text update is made.
            if (e.ProgressPercentage < 0)
            {
                worker_RunWorkerCompleted(null,new RunWorkerCompletedEventArgs(null,null,false));
                return;
            }
            RedirectionInfo.Text = string.Format(Properties.Resources.LicensingWizard_RedirectionInfo, e.ProgressPercentage);
        }
    }
}
