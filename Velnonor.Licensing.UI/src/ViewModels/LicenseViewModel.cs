/*
 * Holds the display state of one license for data binding: plain identity and host fields, values
 * derived from its product list, and an update status whose setter announces the flags and text
 * that depend on it. Accessibility and LicenseType combine the per-product values, so a license
 * shows a feature or a type only when its products agree. The copy command puts a license Id on
 * the clipboard, reading it from the view model it is given as parameter.
 */
using Velnonor.Licensing.UI.Models;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.I18n.Properties;
using Velnonor.Licensing.UI.Commands;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace Velnonor.Licensing.UI.ViewModels
{
    public class LicenseViewModel : INotifyPropertyChanged
    {
        #region Private fields

        /// <summary>
        /// Backs UpdateStatus and the IsIdle, IsUpdateQueued, IsUpdating and UpdateText values
        /// computed from it; it starts as Ready.
        /// </summary>
        private LicenseUpdateStatus _status;

        private bool _isOfflineActivationShown;

        private string _hostname;

        private List<LicenseProductViewModel> _products;

        #endregion

        #region Public Commands

        // We can directly pass the VM as it is needed for the commands and we can pass parameters to commands
        public AwaitableDelegateCommand<LicenseViewModel> CopyIDCommand { get; set; }

        #endregion

        /// <summary>
        ///     Initialize the command
        /// </summary>
        public LicenseViewModel()
        {
            _status = LicenseUpdateStatus.Ready;

            #region Commands

            // The command receives the view model as its parameter and copies that instance's Id.
            CopyIDCommand = new AwaitableDelegateCommand<LicenseViewModel>(CopyID, false);

            #endregion
        }

        #region Plain fields

        public string Id { get; set; }

        public string Type { get; set; }

        public LicenseModelHaspType HaspType
        {
            // The match is exact and case-sensitive: "HASP-HL" gives Dongle, and any other Type,
            // null included, gives ProductKey.
            get { return Type == "HASP-HL" ? LicenseModelHaspType.Dongle : LicenseModelHaspType.ProductKey; }
        }

        public string VendorId { get; set; }
        public bool IsLocked { get; set; }
        public bool IsRehostable { get; set; }

        #endregion

        #region Getters and Setters

        public string HostName
        {
            get { return _hostname; }
            set
            {
                // A name equal to this machine's name, ignoring case, is stored as the localized
                // label for the local machine instead, so the getter then returns the label and
                // not the name.
                _hostname = value.Equals(EnvironmentHelper.MachineName, System.StringComparison.InvariantCultureIgnoreCase)
                    ? Resources.LicensesPage_LicensePlace_Local
                    : value;
            }
        }

        public string IpAddress { get; set; }

        /// <summary>
        /// Each of these three flags is set only when every product allows the feature; see
        /// Accessibility.
        /// </summary>
        public bool IsNetwork => (Accessibility & LicenseFeatureAccessibility.Network) == LicenseFeatureAccessibility.Network;

        public bool IsRemoteDesktop => (Accessibility & LicenseFeatureAccessibility.RemoteDesktop) == LicenseFeatureAccessibility.RemoteDesktop;

        public bool IsVirtualMachine => (Accessibility & LicenseFeatureAccessibility.VirtualMachine) == LicenseFeatureAccessibility.VirtualMachine;

        public bool IsTrial => Products.Any(p => p.IsTrial);

        public bool IsIdle => _status == LicenseUpdateStatus.Ready;

        public bool IsUpdateQueued => _status == LicenseUpdateStatus.Queued;

        public bool IsUpdating => _status == LicenseUpdateStatus.Updating;

        public bool IsRemoteHost { get; set; }

        public string UpdateText
        {
            get
            {
                // Any status other than Queued or Updating, Ready included, gives an empty string.
                return _status switch
                {
                    LicenseUpdateStatus.Queued => Resources.LicensesPage_LicenseUpdateQueued,
                    LicenseUpdateStatus.Updating => Resources.LicensesPage_LicenseUpdating,
                    _ => string.Empty,
                };
            }
        }

        public bool IsUpdatable { get; set; }

        public LicenseFeatureAccessibility Accessibility
        {
            get
            {
                // Starts from all three flags and ANDs in each product's flags, so only features
                // every product allows remain: products allowing Network|RemoteDesktop and Network
                // give Network alone. With no products the loop does not run and all three flags
                // are returned.
                var result =
                    LicenseFeatureAccessibility.RemoteDesktop
                    | LicenseFeatureAccessibility.Network
                    | LicenseFeatureAccessibility.VirtualMachine;
                foreach (var accessibility in Products.Select(x => x.Accessibility))
                {
                    result &= accessibility;
                }

                return result;
            }
        }

        public LicenseModelType LicenseType
        {
            get
            {
                // A null or empty product list, or products of mixed types, gives Unknown; only a
                // list whose products all share one type reports that type.
                if (Products == null || Products.Count == 0)
                {
                    return LicenseModelType.Unknown;
                }

                var firstType = Products.First().LicenseType;
                return Products.All(x => x.LicenseType == firstType)
                    ? firstType
                    : LicenseModelType.Unknown;
            }
        }

        public LicenseUpdateStatus UpdateStatus
        {
            set
            {
                if (_status != value)
                {
                    _status = value;

                    // The dependent read-only properties are announced here too, since they are
                    // computed from _status and raise nothing themselves; nothing is raised when
                    // the value does not change.
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(IsIdle));
                    OnPropertyChanged(nameof(IsUpdateQueued));
                    OnPropertyChanged(nameof(IsUpdating));
                    OnPropertyChanged(nameof(UpdateText));
                }
            }
            get
            {
                return _status;
            }
        }

        public bool IsOfflineActivationShown
        {
            get => _isOfflineActivationShown;
            set
            {
                _isOfflineActivationShown = value;
                OnPropertyChanged();
            }
        }

        public List<LicenseProductViewModel> Products
        {
            get => _products;
            set
            {
                _products = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Command implementations

        private Task CopyID(LicenseViewModel model)
        {
            Clipboard.SetText(model.Id);
            return Task.CompletedTask;
        }

        #endregion
        #region Inotify property changed

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
