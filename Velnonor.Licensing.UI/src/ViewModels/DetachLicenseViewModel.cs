/*
 * Lets the user detach a license product for a chosen number of days and shows the result. The
 * detach command builds a request from DurationDays, License.Id and Id, sends it through
 * AppToServerClient, and turns the reply into DetachMessage and DetachMessageBrush.
 * ProgressBarVisible is raised around the server call. Editing DurationDays clears the last
 * message. The close command only raises Closed and leaves the closing to whoever subscribed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using VELNONOR.Presentation.Controls;
using System.Windows.Media;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.UI.Commands;
using Velnonor.Licensing.Service.Library;
using Velnonor.Licensing.UI.Views.Controls;
using Velnonor.Licensing.I18n.Properties;
using System.ComponentModel;

namespace Velnonor.Licensing.UI.ViewModels
{
    public class DetachLicenseViewModel : BaseViewModel 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DetachLicenseViewModel"/> class.
        /// </summary>
        public DetachLicenseViewModel(LicensingAppToServerAPI.LicensingAppToServerAPIClient appToServerClient)
        {
            CloseCommand = new DelegateCommand(Close);
            DetachLicenseCommand = new DelegateCommand(DetachLicense);
            AppToServerClient = appToServerClient;
        }

        private void DetachLicense()
        {
            ProgressBarVisible = true;

            // Int32.Parse throws on text that is not an integer, such as an empty box or "2.5".
            // License must be set before the command runs, because its Id becomes the container
            // id.
            var request = new DetachHaspKeyRequest
            {
                Duration = Int32.Parse(DurationDays),
                ContainerId = License.Id,
                ProductId = Id
            };

            var reply = AppToServerClient.DetachHaspKey(request);
            // Success is compared by its lower-cased text, so a true value ("True" becomes "true")
            // takes the success branch. Anything else shows the server's message in red.
            if (reply.Success.ToString().ToLower() != "true")
            {
                DetachMessage = reply.Message;
                DetachMessageBrush = Brushes.Red;
            }
            else
            {
                // A success replaces any earlier red error with the localized success text in
                // black.
                DetachMessage = Resources.Detach_Success;
                DetachMessageBrush = Brushes.Black;
            }

            ProgressBarVisible = false;
        }

        private void Close()
        {
            // Nothing happens when no handler is attached, because the view model never closes a
            // window itself.
            Closed?.Invoke(this, EventArgs.Empty);
        }

        public EventHandler Closed;
        public int Id { get; set; }
        public string HostName { get; set; }
        public List<LicenseFeatureViewModel> Features { get; set; }
        public string Name { get; set; }
        public LicenseViewModel License { get; set; }

        public int MaxDetachDays { get; set; }

        /// <summary>
        /// Gets or sets brush reflecting the color of <see cref="DetachMessage"/>.
        /// </summary>
        public System.Windows.Media.Brush DetachMessageBrush
        {
            get => _detachMessageBrush;
            set
            {
                _detachMessageBrush = value;
                OnPropertyChanged(nameof(DetachMessageBrush));
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether progress bar should be visible.
        /// </summary>
        public bool ProgressBarVisible
        {
            get => _progressBarVisible;
            set    
            {
                _progressBarVisible = value;
                OnPropertyChanged(nameof(ProgressBarVisible));
            }
        }

        private System.Windows.Media.Brush _detachMessageBrush = Brushes.Black;

        private bool _progressBarVisible = false;

        public string DurationDays
        {
            get => _durationDays;
            set {
                _durationDays = value;
                // The DetachMessage setter raises PropertyChanged, so the cleared text also
                // reaches the view.
                DetachMessage = string.Empty; //Clear detach message if user changes the detach duration.
            }
        }

        private string _durationDays = "1";

        public string DetachMessage
        {
            get => _detachMessage;
            set {
                _detachMessage = value;
                OnPropertyChanged(nameof(DetachMessage));
            }
        }

        private string _detachMessage;

        /// <summary>
        /// With feature names "A" and "B", FeatureList reads "A," and then "B" on the next line.
        /// Features must be set before the getter is read, because Select throws on null.
        /// </summary>
        private string listJoin = ", " + Environment.NewLine;
        public string FeatureList
        {
            get { return string.Join(listJoin, Features.Select(x => x.Name)); }
        }
        public LicenseProductViewModel Details { get; set; }

        #region Commands

        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand DetachLicenseCommand { get; set; }

        #endregion
    }
}
