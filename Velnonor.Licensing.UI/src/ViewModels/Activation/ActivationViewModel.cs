/*
 * Backs the activation screen. ActivationViewModel builds an online and an offline child view
 * model that share one navigation mediator, and starts ConfigSelector as false. In the offline
 * flow the user first saves a C2V file, whose content the service returns for a given vendor key.
 * The user then opens an update file, which is accepted only if its text contains "<hasp_info>",
 * and that text is kept in memory. Applying it sends the text to the service, and the results
 * decide between opening the licences page, a no-updates notice, or an error dialog.
 */
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Communications;
using Velnonor.Licensing.Core.Mediator;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.UI.Commands;
using Velnonor.Licensing.UI.Helpers;
using Velnonor.Licensing.UI.Models;
using VELNONOR.Presentation.Controls;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Linq;
using Velnonor.Licensing.UI.Views.Controls;
using WinForms = System.Windows.Forms;
using Velnonor.Licensing.Logging;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.I18n.Properties;
using Velnonor.Licensing.Core.Mediator.Requests;
using System.Collections.ObjectModel;

namespace Velnonor.Licensing.UI.ViewModels.Activation;

public class ActivationViewModel : BaseViewModel
{
    private readonly IMediator _navigationMediator;
    private bool _configSelector;

    public bool ConfigSelector
    {
        get => _configSelector;
        set
        {
            // Equal values return early, so bindings are notified only on a real change.
            if (_configSelector == value) return;
            _configSelector = value;
            OnPropertyChanged(nameof(ConfigSelector));
        }
    }

    public OnlineActivationViewModel OnlineActivationViewModel { get; set; }
    public OfflineActivationViewModel OfflineActivationViewModel { get; set; }

    public ActivationViewModel(IMediator navigationMediator)
    {
        _navigationMediator = navigationMediator;
        // Both children get the same mediator, so either can switch the page to the licences view.
        OnlineActivationViewModel = new OnlineActivationViewModel(navigationMediator);
        OfflineActivationViewModel = new OfflineActivationViewModel(navigationMediator);
        ConfigSelector = false;


    }
}

public class OfflineActivationViewModel : BaseViewModel
{
    #region "Private properties"

    private readonly IMediator _navigationMediator;
    /// <summary>
    /// V2CValid and V2CNotValid are set as an opposite pair once a file is chosen; both are false
    /// before any file is picked and after a reset.
    /// </summary>
    private bool _v2cValid;
    private bool _v2cNotValid;
    private bool _applyV2CEnabled;
    /// <summary>
    /// Holds the text of the last accepted update file; it is empty until one is accepted, and
    /// ActivateLicense sends it unchanged.
    /// </summary>
    private string _v2cContent = string.Empty;
    private bool _invalidProductKey;
    private bool _noUpdatesApplied;

    #endregion

    #region "Public properties"

    public bool V2CValid
    {
        get => _v2cValid;
        set
        {
            _v2cValid = value;
            OnPropertyChanged(nameof(V2CValid));
        }
    }

    public bool NoUpdatesApplied
    {
        get => _noUpdatesApplied;
        set
        {
            _noUpdatesApplied = value;
            OnPropertyChanged(nameof(NoUpdatesApplied));
        }
    }
    public bool ApplyV2CEnabled
    {
        get => _applyV2CEnabled;
        set
        {
            _applyV2CEnabled = value;
            OnPropertyChanged(nameof(ApplyV2CEnabled));
        }
    }

    public bool V2CNotValid
    {
        get => _v2cNotValid;
        set
        {
            _v2cNotValid = value;
            OnPropertyChanged(nameof(V2CNotValid));
        }
    }
    public bool InvalidProductKeyWarning
    {
        get => _invalidProductKey;
        set
        {
            // Unlike the other flags here, this one notifies only when the value actually changes.
            if (_invalidProductKey != value)
            {
                _invalidProductKey = value;
                OnPropertyChanged(nameof(InvalidProductKeyWarning));
            }
        }
    }

    /// <summary>
    /// Private and never bound, so its setter raises no change notification.
    /// </summary>
    private string V2CContent
    {
        get => _v2cContent;
        set => _v2cContent = value;
    }

    public ObservableCollection<LicenseViewModel> Licenses { get; set; } = null!;

    #endregion

    #region "Command fields"

    public DelegateCommand C2VButtonCommandVELNONOR { get; set; }
    public DelegateCommand C2VButtonCommandBuildIT { get; set; }
    public DelegateCommand V2CButtonCommand { get; set; }
    public DelegateCommand ActivateLicenseCommand { get; set; }
    public DelegateCommand<string> OpenPortalActivationCommand { get; set; }

    #endregion

    #region "Constructors"

    public OfflineActivationViewModel(IMediator navigationMediator)
    {
        V2CValid = false;
        V2CNotValid = false;
        _navigationMediator = navigationMediator;
        // The client is stored in the inherited AppToServerClient, which the save and apply steps
        // both use.
        AppToServerClient = ClientFactory.CreateUiClient();

        C2VButtonCommandVELNONOR = new DelegateCommand(C2VButtonClickedVELNONOR);
        C2VButtonCommandBuildIT = new DelegateCommand(C2VButtonClickedBuildIT);
        V2CButtonCommand = new DelegateCommand(V2CButtonClicked);
        ActivateLicenseCommand = new DelegateCommand(ActivateLicense);
        OpenPortalActivationCommand = new DelegateCommand<string>(OpenPortalActivation);
    }

    #endregion

    #region "Methods"

    /// <summary>
    /// Returns the screen to its state before a file was chosen; it is called only after an update
    /// has been applied.
    /// </summary>
    private void ResetFlags()
    {
        V2CValid = false;
        V2CNotValid = false;
        ApplyV2CEnabled = false;
        V2CContent = string.Empty;
        InvalidProductKeyWarning = false;
        NoUpdatesApplied = false;
    }

    /// <summary>
    /// The two save commands differ only in the vendor key they pass to SaveC2V.
    /// </summary>
    private void C2VButtonClickedVELNONOR() => SaveC2V("79264");
    private void C2VButtonClickedBuildIT() => SaveC2V("2147484");

    /// <summary>
    /// The proposed file name carries a yyyyMMddHHmmss timestamp. The service is asked for content
    /// only after the user confirms the dialog. On success the content is written to the chosen
    /// path, replacing any existing file; on failure an error dialog appears and nothing is
    /// written.
    /// </summary>
    private void SaveC2V(string vendorID)
    {
        var fileName = "fingerprint_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".c2v";
        if (SelectFilenameToSave(ref fileName) == WinForms.DialogResult.OK)
        {
            var fingerPrintContentReply = this.AppToServerClient.GetFingerprintContent(new GetFingerprintContentRequest() { Vendorkey = vendorID });

            if (fingerPrintContentReply.Success)
            {
                var fingerprint = fingerPrintContentReply.Content;

                File.WriteAllText(fileName, fingerprint);
            }
            else
            {
                PromptDialogControl promptDialog = new PromptDialogControl();
                MessageViewModel dialogModel = new MessageViewModel(Resources.LicensingWizard_OfflineActivation, MessageType.Error, DialogMode.Ok)
                {
                    Message = Resources.Activation_FailedToApply
                };
                promptDialog.DataContext = dialogModel;
                promptDialog.Owner = Application.Current.MainWindow;
                // Show rather than ShowDialog, so the error box does not block; setting the main
                // window as owner keeps it in front of that window.
                promptDialog.Show();
            }
        }
    }

    /// <summary>
    /// On OK, fileName is replaced by the chosen path; any other dialog result is reported as
    /// Cancel and fileName is left as proposed.
    /// </summary>
    private WinForms.DialogResult SelectFilenameToSave(ref string fileName)
    {
        var browser = new WinForms.SaveFileDialog();
        browser.FileName = fileName;
        browser.Filter = Resources.General_CustomerToVendorFileFilter;
        browser.Title = Resources.General_SaveInformationFile;

        // save the information to a file
        if (browser.ShowDialog() == WinForms.DialogResult.OK)
        {
            fileName = browser.FileName;
            return WinForms.DialogResult.OK;
        }
        return WinForms.DialogResult.Cancel;
    }

    /// <summary>
    /// An empty name means the open dialog was cancelled, and nothing changes. Acceptance is a
    /// plain substring test, not a parse. Both branches clear NoUpdatesApplied, while
    /// InvalidProductKeyWarning is left as it was.
    /// </summary>
    private void V2CButtonClicked()
    {
        var fileName = SelectFilenameToOpen();
        if (fileName != string.Empty)
        {
            var content = File.ReadAllText(fileName);

            if (content.Contains("<hasp_info>"))
            {
                V2CValid = true;
                V2CNotValid = false;
                ApplyV2CEnabled = true;
                V2CContent = content;
                NoUpdatesApplied = false;
            }
            else
            {
                V2CValid = false;
                V2CNotValid = true;
                ApplyV2CEnabled = false;
                V2CContent = string.Empty;
                NoUpdatesApplied = false;
            }
        }
    }

    /// <summary>
    /// The name is returned whatever the dialog result is; a cancelled OpenFileDialog leaves
    /// FileName empty, which the caller treats as no selection.
    /// </summary>
    private string SelectFilenameToOpen()
    {
        var browser = new WinForms.OpenFileDialog();

        // filter file types
        browser.Filter = Resources.General_VendorToCustomerFileFilter;
        browser.Title = Resources.General_OpenUpdateFile;
        browser.ShowDialog();
        return browser.FileName;
    }

    /// <summary>
    /// One UpdateApplied result counts as success even if other results failed. All() is true for
    /// an empty result list, so an empty reply shows the no-updates notice. Flags are reset only on
    /// success, so after a failure the loaded file stays ready for another try.
    /// </summary>
    private void ActivateLicense()
    {
        var response = this.AppToServerClient.UpdateLicenceFromFile(new UpdateLicenceFromFileRequest() { V2CContent = V2CContent });

        if(response.Results.Any(x=>x.Result == Service.Library.Common.UpdateResultEnum.UpdateApplied))
        {
            ResetFlags();

            //Display licensing screen
            _navigationMediator.Send(new NavigationRequest { Page = AppPage.Licenses });
        }
        else if(response.Results.All(x=> x.Result == Service.Library.Common.UpdateResultEnum.UpdateNoUpdates)) 
        {
            NoUpdatesApplied = true; 
        }
        else 
        {
            InvalidProductKeyWarning = true;

            PromptDialogControl promptDialog = new PromptDialogControl();
            MessageViewModel dialogModel = new MessageViewModel(Resources.LicensingWizard_LicenseActivation, MessageType.Error, DialogMode.Ok)
            {
                Message = Resources.General_UpdateFailed
            };
            promptDialog.DataContext = dialogModel;
            promptDialog.Owner = Application.Current.MainWindow;
            promptDialog.Show();
        }
    }

    private void OpenPortalActivation(string url)
    {
        // Open the URL  
        Process.Start(new ProcessStartInfo(url) { UseShellExecute= true });
    }
    #endregion
}
