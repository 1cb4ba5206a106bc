/*
 * Drives the licensing wizard: each UI action is a RelayCommand or AwaitableDelegateCommand built
 * in the constructor and routed to a private method that calls the license manager, the license
 * updater or the revalidation delegate. Outcomes converge on HasValidLicense through the On...
 * raisers, which set it before notifying subscribers of trial, activation and network-license
 * events. Transfer state flows from GetRehostableKeys into TransferKeyHostItems, as distinct host
 * names, and then into KeyItems, filtered by the selected host. Changing SelectedTransferKeyHost
 * rebuilds KeyItems, and the constructor fills the host list before the first refresh so that a
 * host is already chosen.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Sentinel;
using Velnonor.Licensing.Sentinel.Helpers;
using Velnonor.Licensing.Ux.Helpers;
using Velnonor.Licensing.Ux.Infrastructure;
using Velnonor.Licensing.Ux.Properties;
using Velnonor.Licensing.Ux.Views;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Ux.ViewModels
{
	public class WizardViewModel : BaseLicensingViewModel, IDisposable, INotifyPropertyChanged
	{
		#region Variables

		readonly ILicenseManager _licenseManager;
		bool _canApplyProductKey;
		string _productKey;
		readonly LicenseUpdaterBase _licenseUpdater;
		/// <summary>
		/// Created in the constructor, its callback copies each reported message into
		/// RequestProgressMessage; Progress&lt;T&gt; posts callbacks to the synchronization context
		/// captured when it was constructed.
		/// </summary>
		public IProgress<ProgressState> ProgressHandler;
		private bool _disposed;
		string _requestProgressMessage;
		private bool _v2CValidated;
		private bool _v2CChecked;
		private bool _hasValidLicense;
		private bool _isRefreshIdle;
		/// <summary>
		/// InitializeTransferKeyHostItems writes this field directly, so choosing the first host
		/// does not run the property setter's rebuild and notification.
		/// </summary>
		string _selectedTransferKeyHost;
		private bool _isSearchingForNetworkLicenseIdle;
		private bool _isNetworkLicenseWarningVisible;
		private StateKeyItem _selectedKeyItem;

		/// <summary>
		/// Caller-supplied callback, invoked synchronously by IsLicenseActive and
		/// NetworkLicenseServerSearch; its bool result is taken as whether a valid license is now
		/// available.
		/// </summary>
		LicensingFacade.RevalidationDelegate _handle;

		#endregion
		#region Events

		public event EventHandler<UrlRequestEventArgs> TrialRequested;

		public event EventHandler<UrlRequestEventArgs> TrialExtensionRequested;

		public event EventHandler<RoutedEventArgs> ProductActivated;

		public event EventHandler<RoutedEventArgs> ProductActivationFailed;

		public event EventHandler<RoutedEventArgs> NetworkLicenseProductActivated;

		public event EventHandler<RoutedEventArgs> NetworkLicenseProductActivationFailed;

		/// <summary>
		/// Clears HasValidLicense before raising, so subscribers handling the trial URL see the
		/// wizard as unlicensed.
		/// </summary>
		protected virtual void OnTrialRequested(UrlRequestEventArgs e)
		{
			HasValidLicense = false;
			TrialRequested?.Invoke(this, e);
		}

		protected virtual void OnTrialExtensionRequested(UrlRequestEventArgs e)
		{
			HasValidLicense = false;
			TrialExtensionRequested?.Invoke(this, e);
		}

		/// <summary>
		/// The trial activation handlers only update HasValidLicense and raise no event of their
		/// own.
		/// </summary>
		protected virtual void OnTrialActivated(RoutedEventArgs e)
		{
			HasValidLicense = true;
		}

		protected virtual void OnTrialActivationFailed(RoutedEventArgs e)
		{
			HasValidLicense = false;
		}

		protected virtual void OnProductActivated(RoutedEventArgs e)
		{
			HasValidLicense = true;
			ProductActivated?.Invoke(this, e);
		}

		protected virtual void OnProductActivationFailed(RoutedEventArgs e)
		{
			HasValidLicense = false;
			ProductActivationFailed?.Invoke(this, e);
		}

		protected virtual void OnNetworkLicenseProductActivated(RoutedEventArgs e)
		{
			HasValidLicense = true;
			NetworkLicenseProductActivated?.Invoke(this, e);
		}

		protected virtual void OnNetworkLicenseProductActivationFailed(RoutedEventArgs e)
		{
			HasValidLicense = false;
			NetworkLicenseProductActivationFailed?.Invoke(this, e);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Launches the external tool and its PDF, then closes the window passed as the command
		/// parameter; a parameter that is not a Window leaves it open.
		/// </summary>
		void TransferWithRUS(object obj)
		{
			ProcessStartHelper.OpenRUSTool();
			ProcessStartHelper.OpenPdfFile();

			CloseWindow(obj);
		}

		/// <summary>
		/// V2CChecked is set at the end even when the dialog is cancelled or the file is missing,
		/// while V2CValidated keeps its previous value in those cases.
		/// </summary>
		async Task UpdateFromFile()
		{
			V2CFilename = SelectFilenameToOpen();

			if (!string.IsNullOrEmpty(V2CFilename) && File.Exists(V2CFilename))
			{
				V2CValidated = await _licenseUpdater.UpdateFromFile(V2CFilename);

				if(V2CValidated) OnProductActivated(null);
			}

			V2CChecked = true;
		}

		/// <summary>
		/// Gate for the transfer command: it needs both the user's confirmation flag and a selected
		/// key.
		/// </summary>
		bool CanTransferKeyOperation()
		{
			return IsTransferKeyConfirmed && SelectedKeyItem != null;
		}

		/// <summary>
		/// Writes the manager's fingerprint as plain text to the chosen .c2v file; a cancelled
		/// dialog yields an empty name and nothing is written.
		/// </summary>
		void CollectInformation(object obj)
		{
			string filename = SelectFilenameToSave();

			if (string.IsNullOrEmpty(filename))
				return;

			string fingerprint = _licenseManager.GetFingerprint();

			File.WriteAllText(filename, fingerprint);
		}

		/// <summary>
		/// Adds the typed server address if it is not listed yet, then revalidates. On success the
		/// address stays and the warning stays hidden. On failure the list read at the start is
		/// handed back to AddServerAddresses with true, and the warning is shown. A null or empty
		/// address skips straight to the warning.
		/// </summary>
		async Task NetworkLicenseServerSearch()
		{
			IsNetworkLicenseWarningVisible = false;

			IsSearchingForNetworkLicenseIdle = false;

			// Snapshot taken before any change, so that a failed attempt can pass the earlier list
			// back.
			List<string> listOfServers = _licenseManager.GetServerAddresses().Data;

			if (LicenseServerAddress != null && !LicenseServerAddress.Equals(string.Empty))
			{
				//check if it is allready to the list
				if (!listOfServers.Contains(this.LicenseServerAddress))
					_licenseManager.AddServerAddresses(new List<string> { this.LicenseServerAddress }, false);

				bool result = _handle();

				if (result)
				{
					OnNetworkLicenseProductActivated(null);
					IsSearchingForNetworkLicenseIdle = true;
					return;
				}
				else
				{
					OnNetworkLicenseProductActivationFailed(null);
					_licenseManager.AddServerAddresses(listOfServers, true);
				}
			}

			IsNetworkLicenseWarningVisible = true;
			IsSearchingForNetworkLicenseIdle = true;
			return;
		}

		/// <summary>
		/// Runs TransferHaspKey on a thread-pool thread. On failure the matching item in KeyItems
		/// is flagged, and for a HaspOperationResult it also gets the localized failure text plus
		/// the status description; the list is not rebuilt, so the flag stays visible. On success
		/// the key list is rebuilt and activation is reported.
		/// </summary>
		async Task<bool> TransferKeyOperation()
		{
			if (SelectedKeyItem == null)
			{
				return false;
			}

			var result = await Task.Run(() => _licenseManager.TransferHaspKey(SelectedKeyItem.KeyId));

			if (!result.Success)
			{
				KeyItems.First(x => x.KeyId == SelectedKeyItem.KeyId).TransferFailed = true;

				if (result is HaspOperationResult)
				{
					KeyItems.First(x => x.KeyId == SelectedKeyItem.KeyId).ErrorMessage = Resources.LicensingWizard_LicenseTransferFailed + "." + Environment.NewLine + Environment.NewLine + HaspStatusHelper.GetDescription(((HaspOperationResult)result).ResponseStatus);
				}

				return false;
			}

			await RefreshTransferKeyList();

			OnProductActivated(null);

			return true;
		}

		/// <summary>
		/// IsRefreshIdle is false while the delegate runs and true again afterward; the result is
		/// copied to HasValidLicense and returned.
		/// </summary>
		async Task<bool> IsLicenseActive()
		{
			IsRefreshIdle = false;
			bool result = _handle();
			HasValidLicense = result;
			IsRefreshIdle = true;
			return result;
		}

		/// <summary>
		/// The ShowDialog result is ignored; a cancelled dialog leaves FileName empty, which
		/// callers treat as no choice.
		/// </summary>
		string SelectFilenameToSave()
		{
			var dlg = new SaveFileDialog
			{
				Filter = "Customer to Vendor (*.c2v)|*.c2v",
				Title = Resources.General_SaveInformationFile,
			};

			dlg.ShowDialog();

			return dlg.FileName;
		}

		string SelectFilenameToOpen()
		{
			var dlg = new OpenFileDialog
			{
				Filter = "Vendor to Customer (*.v2c)|*.v2c|All files (*.*)|*.*",
				Title = Resources.General_OpenUpdateFile,
			};

			dlg.ShowDialog();

			return dlg.FileName;
		}

		void TransferKey(object obj)
		{
			InitializeTransferKeyItems();
		}

		/// <summary>
		/// Rebuilds KeyItems from the rehostable keys whose HostName matches the selected host,
		/// each with TransferFailed reset, then selects the first one; with no matches the method
		/// returns early and SelectedKeyItem keeps its previous value.
		/// </summary>
		private void InitializeTransferKeyItems()
		{
			KeyItems.Clear();
			var result = _licenseManager.GetRehostableKeys();
			foreach (RehostableKey key in result.Where(x => x.HostName == _selectedTransferKeyHost))
			{
				KeyItems.Add(new StateKeyItem()
				{
					HostName = key.HostName,
					KeyId = key.KeyId,
					Products = key.Products,
					TransferFailed = false
				});
			}

			if (!KeyItems.Any()) return;
			SelectedKeyItem = KeyItems.First();
		}

		/// <summary>
		/// Adds each distinct host name not already in the bag, then picks one as the selected
		/// host. ConcurrentBag has no defined order, so First returns whichever element enumeration
		/// yields first, not necessarily the first one added.
		/// </summary>
		private void InitializeTransferKeyHostItems()
		{
			var result = _licenseManager.GetRehostableKeys();
			foreach (var host in result.Select(x => x.HostName).Distinct())
			{
				if (!TransferKeyHostItems.Contains(host))
				{
					TransferKeyHostItems.Add(host);
				}
			}

			if (this.TransferKeyHostItems.Count != 0)
				this._selectedTransferKeyHost = this.TransferKeyHostItems.First();
		}

		/// <summary>
		/// Reads the trial availability flag inherited from the base view model.
		/// </summary>
		bool CanStartTrial()
		{
			return this._canStartTrial;
		}

		/// <summary>
		/// Only raises the request event with the trial link, leaving it to subscribers to act on
		/// it; the task always reports true.
		/// </summary>
		async Task<bool> StartTrial()
		{
			OnTrialRequested(new UrlRequestEventArgs(TrialRequestLink));
			return true;
		}

		async Task<bool> RequestTrial()
		{
			OnTrialExtensionRequested(new UrlRequestEventArgs(TrialExtensionRequestLink));
			return true;
		}

		bool CanApplyProductKey()
		{
			return this._canApplyProductKey;
		}

		/// <summary>
		/// Activates with the entered product key and reports progress through the handler. The
		/// finally block raises success or failure from the updater's bool, so an exception leaves
		/// result false and the failure branch runs.
		/// </summary>
		async Task ApplyProductKeyAsync(IProgress<ProgressState> progressHandler)
		{
			bool result = false;
			try
			{
				result = await _licenseUpdater.ActivateTaskWithProgress(ProductKey, progressHandler);
			}
			catch (Exception ex)
			{
				OnProductActivationFailed(new RoutedEventArgs());
			}
			finally
			{
				//ActivationResult result is actually only an update result
				if (result)
				{
					OnProductActivated(new RoutedEventArgs(null));
				}
				else
				{
					OnProductActivationFailed(new RoutedEventArgs(null));
				}
			}
		}

		/// <summary>
		/// Records Exit as the dialog result, clears HasValidLicense and closes the window passed
		/// as the parameter.
		/// </summary>
		void CancelActivation(object obj)
		{
			DialogResult = ActivationResult.Exit;
			HasValidLicense = false;
			CloseWindow(obj);
		}

		void CloseWindow(object obj)
		{
			Window closingWindow = obj as Window;

			closingWindow?.Close();
		}

		async Task RefreshTransferKeyList()
		{
			InitializeTransferKeyItems();
		}

		#endregion
		#region Disposable methods

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Guarded by _disposed, so repeated calls return at once.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}

			if (disposing)
			{
			}

			_disposed = true;
		}

		#endregion
		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
		#region Constructor

		public WizardViewModel(ILicenseManager licenseManager, ILicenseUpdater licenseUpdater, string title, string applicationCode,
			TemporaryFeatureInfo trialInfo, LicensingFacade.RevalidationDelegate handle, ActivationOptions activationOptions, string currentCultureName)
			: base(applicationCode, currentCultureName)
		{
			TrialFeatureInfo = trialInfo;
			TrialLength = activationOptions.TrialLength;
			IsTrialExpired = false;
			UpdateTrialInformation(TrialFeatureInfo);

			this._licenseManager = licenseManager;
			this._handle = handle;
			this.Title = title;
			IsExpirationNoteVisible = true;
			IsOptionsPanelExpanded = activationOptions.IsOptionsPanelExpanded;

			// The cast requires a LicenseUpdaterBase; any other ILicenseUpdater implementation
			// throws InvalidCastException here.
			this._licenseUpdater = (LicenseUpdaterBase)licenseUpdater;
			// Starts true because an empty key passes the length rule in the ProductKey setter.
			_canApplyProductKey = true;

			V2CChecked = false;
			V2CValidated = false;
			HasValidLicense = false;
			IsRefreshIdle = true;
			KeyItems = new ObservableCollection<StateKeyItem>();
			TransferKeyHostItems = new ConcurrentBag<string>();
			IsSearchingForNetworkLicenseIdle = true;
			IsNetworkLicenseWarningVisible = false;
			ApplicationName = title;
			// Each address and link uses the caller's option when it is non-empty and otherwise
			// falls back to Settings.Default.
			TrialActivationEmail = string.IsNullOrEmpty(activationOptions.ActivationEmail) ? Settings.Default.TrialActivationEmail : activationOptions.ActivationEmail;
			WebPortalActivationLink = string.IsNullOrEmpty(activationOptions.WebPortalActivationAddress) ? Settings.Default.WebPortalActivationLink : activationOptions.WebPortalActivationAddress;
			PurchaseLink = string.IsNullOrEmpty(activationOptions.PurchaseLink) ? Settings.Default.PurchaseLink : activationOptions.PurchaseLink;
			ProgressHandler = new Progress<ProgressState>(state =>
			{
				RequestProgressMessage = state.Message;
			});
			StartTrialCommand = new AwaitableDelegateCommand(StartTrial, CanStartTrial);
			RequestTrialExtensionCommand = new AwaitableDelegateCommand(RequestTrial);
			CollectInformationCommand = new RelayCommand(CollectInformation);
			TransferKeyCommand = new RelayCommand(TransferKey);
			UpdateFromFileCommand = new AwaitableDelegateCommand(UpdateFromFile);
			ActivateProductKeyCommand = new AwaitableDelegateCommand(() => ApplyProductKeyAsync(ProgressHandler), CanApplyProductKey);
			RefreshLicenseAvailabilityCommand = new AwaitableDelegateCommand(IsLicenseActive);
			NetworkLicenseCommand = new AwaitableDelegateCommand(NetworkLicenseServerSearch);
			TransferKeyRefreshCommand = new AwaitableDelegateCommand(RefreshTransferKeyList);
			TransferKeyTransferCommand = new AwaitableDelegateCommand(TransferKeyOperation, CanTransferKeyOperation);
			CancelCommand = new RelayCommand(CancelActivation);
			TransferWithRUSCommand = new RelayCommand(TransferWithRUS);

			// Must run before the refresh, which filters keys by _selectedTransferKeyHost, the
			// field this call sets. The refresh task below is not awaited.
			InitializeTransferKeyHostItems();
			TransferKeyRefreshCommand.ExecuteAsync(null);
		}

		#endregion
		#region Properties

		public string Title { get; private set; }

		public AwaitableDelegateCommand StartTrialCommand { get; set; }
		
		public AwaitableDelegateCommand RequestTrialExtensionCommand { get; set; }

		public RelayCommand CollectInformationCommand { get; set; }

		public RelayCommand TransferKeyCommand { get; set; }

		public AwaitableDelegateCommand UpdateFromFileCommand { get; set; }

		public AwaitableDelegateCommand ActivateProductKeyCommand { get; set; }

		public AwaitableDelegateCommand RefreshLicenseAvailabilityCommand { get; set; }

		public AwaitableDelegateCommand TransferKeyRefreshCommand { get; set; }

		public AwaitableDelegateCommand TransferKeyTransferCommand { get; set; }

		public AwaitableDelegateCommand NetworkLicenseCommand { get; set; }

		public RelayCommand CancelCommand { get; set; }

		public RelayCommand TransferWithRUSCommand { get; set; }

		public string V2CFilename { get; set; }

		public TemporaryFeatureInfo TrialFeatureInfo { get; set; }

		public bool IsOptionsPanelExpanded { get; set; }

		public ActivationResult DialogResult { get; private set; }

		/// <summary>
		/// The setter raises no PropertyChanged and only recomputes whether activation is allowed.
		/// An empty key passes, as does a length of 14 to 40 characters: a 13-character key
		/// disables the command and a 14-character key enables it.
		/// </summary>
		public string ProductKey
		{
			get { return _productKey; }
			set
			{
				if (_productKey == value)
					return;

				_productKey = value;
				this._canApplyProductKey = string.IsNullOrEmpty(ProductKey) ||
										   (ProductKey.Length >= 14 && ProductKey.Length <= 40);
			}
		}

		public bool HasOptions
		{
			get { return SupportsTrial || SupportsUpdates; }
		}

		public string TrialActivationEmail { get; set; }

		public string WebPortalActivationLink { get; set; }

		public string PurchaseLink { get; set; }

		public string TrialRequestLink { get { return _trialUrl; } }

		public string TrialExtensionRequestLink { get { return _trialExtensionUrl; } }

		public bool IsExpirationNoteVisible { get; set; }

		/// <summary>
		/// TrialLength comes from ActivationOptions in the constructor; zero or a negative value
		/// means no trial.
		/// </summary>
		public bool SupportsTrial
		{
			get { return TrialLength > 0; }
		}

		public bool IsTrialOptionVisible
		{
			get { return this._canStartTrial; }
		}

		/// <summary>
		/// This setter and the guarded ones after it raise PropertyChanged only when the value
		/// actually changes.
		/// </summary>
		public bool V2CValidated
		{
			get { return _v2CValidated; }
			set
			{
				if (Equals(this._v2CValidated, value)) return;
				_v2CValidated = value;
				OnPropertyChanged("V2CValidated");
			}
		}

		public bool V2CChecked
		{
			get { return _v2CChecked; }
			set
			{
				if (Equals(this._v2CChecked, value)) return;
				_v2CChecked = value;
				OnPropertyChanged("V2CChecked");
			}
		}

		public bool IsRefreshIdle
		{
			get { return _isRefreshIdle; }
			set
			{
				if (Equals(this._isRefreshIdle, value)) return;
				_isRefreshIdle = value;
				OnPropertyChanged("IsRefreshIdle");
			}
		}

		public bool SupportsUpdates { get; set; }

		public string RequestProgressMessage
		{
			get { return _requestProgressMessage; }
			set
			{
				if (string.Equals(value, _requestProgressMessage)) return;
				_requestProgressMessage = value;
				OnPropertyChanged("RequestProgressMessage");
			}
		}

		public bool HasValidLicense
		{
			get { return _hasValidLicense; }
			set
			{
				if (Equals(this._hasValidLicense, value)) return;
				_hasValidLicense = value;
				OnPropertyChanged("HasValidLicense");
			}
		}

		/// <summary>
		/// The collection raises its own change notifications when InitializeTransferKeyHostItems
		/// clears and refills it.
		/// </summary>
		public ObservableCollection<StateKeyItem> KeyItems { get; set; }

		public StateKeyItem SelectedKeyItem
		{
			get { return _selectedKeyItem; }
			set
			{
				if (Equals(this._selectedKeyItem, value)) return;
				_selectedKeyItem = value;
				OnPropertyChanged("SelectedKeyItem");
			}
		}

		/// <summary>
		/// Get-only and created once in the constructor; entries are added and never removed.
		/// </summary>
		public ConcurrentBag<string> TransferKeyHostItems { get; }

		/// <summary>
		/// Changing the host rebuilds KeyItems immediately and raises a change for KeyItems rather
		/// than for SelectedTransferKeyHost.
		/// </summary>
		public string SelectedTransferKeyHost
		{
			get { return _selectedTransferKeyHost; }
			set
			{
				if (Equals(this._selectedTransferKeyHost, value)) return;
				_selectedTransferKeyHost = value;
				InitializeTransferKeyItems();
				OnPropertyChanged("KeyItems");
			}
		}

		public bool IsTransferKeyConfirmed { get; set; }

		public string LicenseServerAddress { get; set; }

		public bool IsSearchingForNetworkLicenseIdle
		{
			get { return _isSearchingForNetworkLicenseIdle; }
			set
			{
				if (Equals(this._isSearchingForNetworkLicenseIdle, value)) return;
				_isSearchingForNetworkLicenseIdle = value;
				OnPropertyChanged("IsSearchingForNetworkLicenseIdle");
			}
		}

		public bool IsNetworkLicenseWarningVisible
		{
			get { return _isNetworkLicenseWarningVisible; }
			set
			{
				if (Equals(this._isNetworkLicenseWarningVisible, value)) return;
				_isNetworkLicenseWarningVisible = value;
				OnPropertyChanged("IsNetworkLicenseWarningVisible");
			}
		}

		public string ApplicationName { get; private set; }


		#endregion
	}

	/// <summary>
	/// Carries the link passed to TrialRequested and TrialExtensionRequested subscribers.
	/// </summary>
	public class UrlRequestEventArgs
	{
		public UrlRequestEventArgs(string url)
		{
			Url = url;
		}

		public string Url { get; }
	}
}
