using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Ux.Views.ProductKeyValidationWorkflow
{
    /// <summary>
    /// Interaction logic for OnlineActivationControl.xaml
    /// </summary>
    public partial class OnlineActivationControl : UserControl
    {
        /// <summary>
        /// Unlike the offline steps, this control raises its events with itself as sender, not with
        /// the clicked button.
        /// </summary>
        public event EventHandler BackButtonClicked;

        public event EventHandler NextButtonClicked;

        public event EventHandler CloseButtonClicked;

        public OnlineActivationControl()
        { 
            Loaded += OnControlLoaded;
            Unloaded += OnControlUnloaded;
            InitializeComponent();
        }

        /// <summary>
        /// Hooks ProductActivated to the same handler as the Next button, so a successful
        /// activation moves the wizard forward just as a click would. DataContext must already be a
        /// WizardViewModel when this runs.
        /// </summary>
        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModels.WizardViewModel).ProductActivated += OnNextButtonClick;
            (DataContext as ViewModels.WizardViewModel).ProductActivationFailed += OnActivationFailed;
        }

        /// <summary>
        /// Shows each step's message on the progress line; an error report is the failure, shown
        /// with its own message.
        /// </summary>
        private void ReportProgress(ProgressState progressState)
        {
            if (progressState.MessageType == ProgressMessageType.Error)
            {
                RequestFailed.Text = progressState.Message;
                OnActivationFailed(this, null);
                return;
            }

            RequestProgression.Text = progressState.Message;
        }

        private void OnActivationFailed(object sender, RoutedEventArgs e)
        {
            RequestProgression.Visibility = Visibility.Hidden;
            RequestFailed.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Detaches what OnControlLoaded attached so a removed control is no longer called by the
        /// view model. It does not detach the second pair of handlers added by RequestActivation.
        /// </summary>
        private void OnControlUnloaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModels.WizardViewModel).ProductActivated -= OnNextButtonClick;
            (DataContext as ViewModels.WizardViewModel).ProductActivationFailed -= OnActivationFailed;
        }

        private void OnNextButtonClick(object sender, RoutedEventArgs e)
        {
            NextButtonClicked?.Invoke(this, e);
        }

        private void OnBackButtonClick(object sender, RoutedEventArgs e)
        {
            BackButtonClicked?.Invoke(this, e);
        }

        private void OnCloseButtonClicked(object sender, EventArgs e)
        {
            CloseButtonClicked?.Invoke(sender, e);
        }

        private int iterations = 1;

        /// <summary>
        /// This is async void, so exceptions from the command are not returned to the caller and
        /// surface on the dispatcher instead.
        /// </summary>
        public async void RequestActivation()
        {
            // The visibility flags are reset before the handlers are attached and the command
            // runs, so the screen shows progress only while this request is underway.
            ResetUserControl();
            (DataContext as ViewModels.WizardViewModel).ProductActivated += OnNextButtonClick;
            (DataContext as ViewModels.WizardViewModel).ProductActivationFailed += OnActivationFailed;
            // The activation reports its steps to this page. The handler is made here, on the UI
            // thread, so the reports come back to it.
            (DataContext as ViewModels.WizardViewModel).ProgressHandler = new Progress<ProgressState>(ReportProgress);
            // Each call adds the handlers again without removing them first, so after repeated
            // calls one success raises NextButtonClicked several times.
            await (DataContext as ViewModels.WizardViewModel).ActivateProductKeyCommand.ExecuteAsync(null);
        }

        /// <summary>
        /// Puts the screen back to the activation's first progress message with every warning
        /// hidden and the failure text back to its own, and sets the counter back to one.
        /// </summary>
        private void ResetUserControl()
        {
            RequestProgression.Text = Properties.Resources.Activation_Progress;
            RequestFailed.Text = Properties.Resources.Activation_Failed;
            RequestProgression.Visibility = Visibility.Visible;
            RequestFailed.Visibility = Visibility.Hidden;
            RequestCanceled.Visibility = Visibility.Hidden;
            NoConnectionToServerWarning.Visibility = Visibility.Hidden;
            NoConnectionToServerWarning.Visibility = Visibility.Hidden;
            WrongKeyWarning.Visibility = Visibility.Hidden;
            iterations = 1;
        }

        /// <summary>
        /// An error takes precedence over cancellation. A run that completes normally changes no
        /// visibility, so progress stays on screen.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                NoConnectionToServerWarning.Visibility = Visibility.Visible;
                return;
            }

            if (e.Cancelled)
            {
                RequestCanceled.Visibility = Visibility.Visible;
                return;
            }

        }
    } 
}
