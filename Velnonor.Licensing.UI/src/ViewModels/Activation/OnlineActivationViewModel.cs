/*
 * Activates a product key online. Each edit to the key trims it and checks its format; the result
 * switches the activate button and the valid-key notice on or off, and clears any earlier warning.
 * Pressing activate hides the input controls behind a progress bar and awaits the service call. On
 * success it clears the key and opens the licences page; on failure it shows the invalid-key
 * warning. Exceptions are only logged, and the finally block always restores the controls.
 */
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Communications;
using Velnonor.Licensing.Core.Mediator;
using Velnonor.Licensing.Core.Mediator.Requests;
using Velnonor.Licensing.Logging;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.UI.Commands;
using System;
using System.Threading.Tasks;
using Velnonor.Licensing.Core.Helpers;

namespace Velnonor.Licensing.UI.ViewModels.Activation;

public class OnlineActivationViewModel : BaseViewModel
{
    #region "Private properties"

    private readonly IMediator _navigationMediator;
    private bool _validKeyNotificationVisibility;
    private bool _invalidProductKey;
    private bool _activateButtonActive;
    private bool _activationControlsVisible;
    private bool _progressBarVisible;
    private string _productKey = "";

    #endregion

    #region "Command fields"

    /// <summary>
    /// An awaitable command, so the click handler's Task is awaited rather than fire-and-forget.
    /// </summary>
    public AwaitableDelegateCommand ActivateButtonCommand { get; set; }

    #endregion

    #region "Public properties"

    public bool ActivationControlsVisible
    {
        get => _activationControlsVisible;
        set
        {
            if (_activationControlsVisible == value) return;
            _activationControlsVisible = value;
            OnPropertyChanged(nameof(ActivationControlsVisible));
        }
    }

    public bool ActivateProgressBarVisible
    {
        get => _progressBarVisible;
        set
        {
            if (_progressBarVisible == value) return;
            _progressBarVisible = value;
            OnPropertyChanged(nameof(ActivateProgressBarVisible));
        }
    }

    public bool InvalidProductKeyWarning
    {
        get => _invalidProductKey;
        set
        {
            if (_invalidProductKey == value) return;
            _invalidProductKey = value;
            OnPropertyChanged(nameof(InvalidProductKeyWarning));
        }
    }

    public string ProductKey
    {
        get => _productKey;
        set
        {
            // The check compares against the untrimmed input: typing " ABC" over a stored "ABC"
            // passes it, trims back to "ABC", and still revalidates and notifies.
            if (_productKey == value) return;

            // Trimming comes before validation, so whitespace picked up when pasting does not fail
            // the format check.
            _productKey = value.Trim();
            ProductKeyChanged();
            OnPropertyChanged(nameof(ProductKey));
        }
    }

    public bool ActivateButtonIsEnabled
    {
        get => _activateButtonActive;
        set
        {
            if (_activateButtonActive == value) return;
            _activateButtonActive = value;
            OnPropertyChanged(nameof(ActivateButtonIsEnabled));
        }
    }

    public bool ValidKeyNotification
    {
        get => _validKeyNotificationVisibility;
        set
        {
            if (_validKeyNotificationVisibility == value) return;
            _validKeyNotificationVisibility = value;
            OnPropertyChanged(nameof(ValidKeyNotification));
        }
    }
    #endregion

    #region "Constructors"

    /// <summary>
    /// Constructor of the class
    /// </summary>
    public OnlineActivationViewModel(IMediator navigationMediator)
    {
        _navigationMediator = navigationMediator;
        AppToServerClient = ClientFactory.CreateUiClient();

        ActivateButtonCommand = new AwaitableDelegateCommand(ActivateButtonClicked);

        ActivateButtonIsEnabled = false;
        ValidKeyNotification = false;
        InvalidProductKeyWarning = false;
        ActivationControlsVisible = true;
        SetProgressBarVisible(false);
    }
    #endregion

    #region "Methods"

    /// <summary>
    /// Keeps the input controls and the progress bar mutually exclusive: exactly one of them is
    /// visible.
    /// </summary>
    private void SetProgressBarVisible(bool visible)
    {
        ActivationControlsVisible = !visible;
        ActivateProgressBarVisible = visible;
    }

    /// <summary>
    /// Method which gets executed when the activate button is clicked.
    /// </summary>
    private async Task ActivateButtonClicked()
    {
        try
        {
            SetProgressBarVisible(true);
            var request = new ActivateProductKeyRequest() { ProductKey = ProductKey };

            // Metadata comes from the base class and travels with the request.
            var response = await AppToServerClient.ActivateProductKeyAsync(request, Metadata);

            if (response.Success)
            {
                // Clearing through the setter revalidates the empty key, which disables the button
                // and hides the valid notice before the page changes.
                ProductKey = string.Empty;
                _navigationMediator.Send(new NavigationRequest { Page = AppPage.Licenses });
            }
            else
            {
                InvalidProductKeyWarning = true;
            }
        }
        catch (Exception e)
        {
            // The error is only logged, with no warning shown to the user.
            Log.For(this).Here(e).Error(e, string.Empty);
        }
        finally
        {
            SetProgressBarVisible(false);
        }
    }

    /// <summary>
    /// Method which gets executed when the product key text field is updated
    /// </summary>
    private void ProductKeyChanged()
    {
        // Each edit first hides any warning left from a failed activation, so a stale failure does
        // not remain visible while typing.
        InvalidProductKeyWarning = false;

        if (ProductKeyValidationHelper.ValidateProductKeyFormat(ProductKey))
        {
            ActivateButtonIsEnabled = true;
            ValidKeyNotification = true;
            InvalidProductKeyWarning = false;
        }
        else
        {
            ActivateButtonIsEnabled = false;
            ValidKeyNotification = false;
        }
    }
    #endregion
}
