/*
 * Backs a dialog for returning one licence container. ReturnLicense sends License.Id to the
 * service synchronously. On failure it shows the service's message in red; on success it shows a
 * fixed success text in black. Close only raises Closed, so the host decides how the dialog goes
 * away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Velnonor.Licensing.Communications;
using Velnonor.Licensing.I18n.Properties;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.UI.Commands;
using Velnonor.Licensing.UI.Models;

namespace Velnonor.Licensing.UI.ViewModels;

public class ReturnLicenseViewModel : BaseViewModel
{
    private Brush _returnMessageBrush = Brushes.Black;
    private string _returnMessage = null!;
    private bool _progressBarVisible;
    private readonly LicensingAppToServerAPI.LicensingAppToServerAPIClient _appToServerClient;
    /// <summary>
    /// A comma and a line break between names, so FeatureList shows "A," and "B" on separate lines.
    /// </summary>
    private readonly string listJoin = ", " + Environment.NewLine;

    public event EventHandler? Closed;

    public ReturnLicenseViewModel(LicensingAppToServerAPI.LicensingAppToServerAPIClient appToServerClient)
    {
        _appToServerClient = appToServerClient;
        CloseCommand = new DelegateCommand(Close);
        ReturnLicenseCommand = new DelegateCommand(ReturnLicense);
    }

    public int Id { get; set; }

    public string ParentHostName { get; set; } = null!;

    public List<LicenseFeatureViewModel> Features { get; set; } = null!;

    public string Name { get; set; } = null!;

    public LicenseViewModel License { get; set; } = null!;

    public Brush ReturnMessageBrush
    {
        get => _returnMessageBrush;
        set
        {
            _returnMessageBrush = value;
            OnPropertyChanged(nameof(ReturnMessageBrush));
        }
    }

    public string ReturnMessage
    {
        get => _returnMessage;
        set
        {
            _returnMessage = value;
            OnPropertyChanged(nameof(ReturnMessage));
        }
    }

    public bool ProgressBarVisible
    {
        get => _progressBarVisible;
        set
        {
            _progressBarVisible = value;
            OnPropertyChanged(nameof(ProgressBarVisible));
        }
    }

    public string FeatureList
    {
        // Rebuilt on every read from Features, which must be assigned before the list is shown.
        get => string.Join(listJoin, Features.Select(x => x.Name));
    }

    public LicenseProductViewModel Details { get; set; } = null!;

    #region Properties

    public DelegateCommand CloseCommand { get; set; }

    public DelegateCommand ReturnLicenseCommand { get; set; }

    #endregion

    #region Methods

    private void ReturnLicense()
    {
        ProgressBarVisible = true;
        var request = new ReturnHaspKeyRequest
        {
            ContainerId = License.Id
        };
        var returnHaspKeyReply = _appToServerClient.ReturnHaspKey(request);
        // Success is compared as lowered text, so only a value that prints as "true" counts as
        // success; any other value shows the returned message.
        if (returnHaspKeyReply.Success.ToString().ToLower() != @"true")
        {
            ReturnMessage = returnHaspKeyReply.Message;
            ReturnMessageBrush = Brushes.Red;
        }
        else
        {
            ReturnMessage = Resources.ReturnKeySuccess;
            ReturnMessageBrush = Brushes.Black;
        }

        ProgressBarVisible = false;
    }

    private void Close()
    {
        Closed?.Invoke(this, EventArgs.Empty);
    }
    #endregion
}
