using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velnonor.Licensing.Ux.ViewModels;

namespace Velnonor.Licensing.Ux.Views
{
  /// <summary>
  /// Interaction logic for WizardView.xaml
  /// </summary>
  public partial class WizardView
  {
    public WizardView()
    {
      // Handlers are wired on Loaded and not in the constructor because the trial setup reads
      // DataContext. That value is expected to be assigned after construction and before the
      // window loads.
      Loaded += OnWindowLoaded;
      WindowStartupLocation = WindowStartupLocation.CenterScreen;
      // InitializeComponent creates the named pages and buttons. Nothing may touch them before
      // this call, because they are null until it runs.
      InitializeComponent();
    }

    #region Workflows

    void OnWindowLoaded(object sender, RoutedEventArgs e)
    {
      // Every setup method adds handlers with +=. OnWindowLoaded must therefore run once per
      // window. If Loaded fired again, each click would be handled twice.
      ExistingProductKeyValidationSetup();
      HardLockKeyValidationSetup();
      NetworkLicenseValidationSetup();
      TransferKeySetup();
      TrialWorkflowsSetup();
      // Setup order matters only because the trial setup can throw on a bad DataContext. Anything
      // wired after it is skipped in that case.
      PurchaseLicenseSetup();
    }

    #region Product key validation workflow

    /// <summary>
    /// Sets up the existing product key validation wizard.
    /// </summary>
    private void ExistingProductKeyValidationSetup()
    {
      // Initial product key page
      ProductKeyButton.ButtonClicked += OnProductButtonClicked;
      InsertProductKeyPage.BackButtonClicked += OnInsertProductKeyPageBackButtonClicked;
      InsertProductKeyPage.NextButtonClicked += OnInsertProductKeyPageNextButtonClicked;
      InsertProductKeyPage.CloseButtonClicked += OnInsertProductKeyPageCloseButtonClicked;
      InsertProductKeyPage.NoInternetLinkClicked += OnInsertProductKeyPageNoInternetLinkClicked;

      // Online activation page
      OnlineActivationPage.BackButtonClicked += OnOnlineActivationPageBackButtonClicked;
      OnlineActivationPage.NextButtonClicked += OnOnlineActivationPageNextButtonClicked;
      OnlineActivationPage.CloseButtonClicked += OnOnlineActivationPageCloseButtonClicked;

      // Offline activation page
      OfflineActivationPage.BackButtonClicked += OnOfflineActivationPageBackButtonClicked;
      OfflineActivationPage.CloseButtonClicked += OnOfflineActivationPageCloseButtonClicked;

      OfflineActivationPage.WebPortalButtonClicked += OnOfflineActivationPageWebPortalButtonClicked;

      OfflineWebPortalActivationPageStepOne.NextButtonClicked += OnOfflineWebPortalActivationPageStepOneNextButtonClicked;
      OfflineWebPortalActivationPageStepOne.BackButtonClicked += OnOfflineWebPortalActivationPageStepOneBackButtonClicked;
      OfflineWebPortalActivationPageStepOne.CloseButtonClicked += OnOfflineWebPortalActivationPageStepOneCloseButtonClicked;

      OfflineWebPortalActivationPageStepTwo.NextButtonClicked += OnOfflineWebPortalActivationPageStepTwoNextButtonClicked;
      OfflineWebPortalActivationPageStepTwo.BackButtonClicked += OnOfflineWebPortalActivationPageStepTwoBackButtonClicked;
      OfflineWebPortalActivationPageStepTwo.CloseButtonClicked += OnOfflineWebPortalActivationPageStepTwoCloseButtonClicked;

      OfflineWebPortalActivationPageStepThree.NextButtonClicked += OnOfflineWebPortalActivationPageStepThreeNextButtonClicked;
      OfflineWebPortalActivationPageStepThree.BackButtonClicked += OnOfflineWebPortalActivationPageStepThreeBackButtonClicked;
      OfflineWebPortalActivationPageStepThree.CloseButtonClicked += OnOfflineWebPortalActivationPageStepThreeCloseButtonClicked;

      OfflineWebPortalActivationPageSuccess.CloseButtonClicked += OnOfflineWebPortalActivationPageSuccessCloseButtonClicked;

      OfflineActivationPage.EmailButtonClicked += OnOfflineActivationPageEmailButtonClicked;

      OfflineEmailActivationPageStepOne.NextButtonClicked += OnOfflineEmailActivationPageStepOneNextButtonClicked;
      OfflineEmailActivationPageStepOne.BackButtonClicked += OnOfflineEmailActivationPageStepOneBackButtonClicked;
      OfflineEmailActivationPageStepOne.CloseButtonClicked += OnOfflineEmailActivationPageStepOneCloseButtonClicked;

      OfflineEmailActivationPageStepTwo.NextButtonClicked += OnOfflineEmailActivationPageStepTwoNextButtonClicked;
      OfflineEmailActivationPageStepTwo.BackButtonClicked += OnOfflineEmailActivationPageStepTwoBackButtonClicked;
      OfflineEmailActivationPageStepTwo.CloseButtonClicked += OnOfflineEmailActivationPageStepTwoCloseButtonClicked;

      OfflineEmailActivationPageStepThree.NextButtonClicked += OnOfflineEmailActivationPageStepThreeNextButtonClicked;
      OfflineEmailActivationPageStepThree.BackButtonClicked += OnOfflineEmailActivationPageStepThreeBackButtonClicked;
      OfflineEmailActivationPageStepThree.CloseButtonClicked += OnOfflineEmailActivationPageStepThreeCloseButtonClicked;

      OfflineEmailActivationPageSuccess.CloseButtonClicked += OnOfflineEmailActivationPageSuccessCloseButtonClicked;

      // Both offline ways save this host's fingerprint (C2V) in step one and import the answer
      // (V2C) in step three.
      OfflineWebPortalActivationPageStepOne.C2VButtonClicked += OnOfflineActivationC2VButtonClicked;
      OfflineEmailActivationPageStepOne.C2VButtonClicked += OnOfflineActivationC2VButtonClicked;
      OfflineWebPortalActivationPageStepThree.V2CButtonClicked += OnOfflineActivationV2CButtonClicked;
      OfflineEmailActivationPageStepThree.V2CButtonClicked += OnOfflineActivationV2CButtonClicked;

      // Final step
      ProductKeyValidatedPage.CloseButtonClicked += OnProductKeyValidatedPageCloseButtonClicked;
    }
    #endregion

    #region Hard lock key validation workflow

    #region Hard lock key validation
    /// <summary>
    /// Sets up the hard lock key validation wizard.
    /// </summary>
    private void HardLockKeyValidationSetup()
    {
      PortLockButton.ButtonClicked += OnPortLockButtonClicked;
      HardLockKeyCheckPage.BackButtonClicked += OnHardLockKeyCheckPageBackButtonClicked;
      HardLockKeyCheckPage.CloseButtonClicked += OnHardLockKeyCheckPageCloseButtonClicked;
    }

    #endregion
    #endregion

    #region Network license validation workflow

    #region Network license pool validation
    /// <summary>
    /// Sets up the network license validation wizard.
    /// </summary>
    private void NetworkLicenseValidationSetup()
    {
      NetworkLicenseButton.ButtonClicked += OnNetworkLicenseButtonClicked;
      NetworkLicenseCheckPage.BackButtonClicked += OnNetworkLicenseCheckPageBackButtonClicked;
      NetworkLicenseCheckPage.NextButtonClicked += OnNetworkLicenseCheckPageNextButtonClicked;
      NetworkLicenseCheckPage.CloseButtonClicked += OnNetworkLicenseCheckPageCloseButtonClicked;

      NetworkLicenseActivationPageSuccess.CloseButtonClicked += OnNetworkLicenseActivationPageSuccessCloseButtonClicked;
      NetworkLicenseActivationPageSuccess.BackButtonClicked += OnNetworkLicenseActivationPageSuccessBackButtonClicked;
    }

    #endregion
    #endregion

    #region Trial license workflow

    /// <summary>
    /// Sets up the trial workflows
    /// </summary>
    private void TrialWorkflowsSetup()
    {
      TrialLicenseRequestWorkflowSetup();
      TrialLicenseExtensionRequestWorkflowSetup();
    }

    /// <summary>
    /// Sets up the trial request workflow.
    /// </summary>
    private void TrialLicenseRequestWorkflowSetup()
    {
      TrialLicenseRequestPage.BackButtonClicked += OnTrialLicenseRequestPageBackButtonClicked;
      TrialLicenseRequestPage.CloseButtonClicked += OnTrialLicenseRequestCloseButtonClicked;

      TrialButton.ButtonClicked += OnTrialLicenseButtonClicked;
      // The cast assumes DataContext is a WizardViewModel by the time Loaded fires. A null
      // DataContext throws NullReferenceException, and any other type throws InvalidCastException.
      // Either way the exception stops OnWindowLoaded before PurchaseLicenseSetup runs, so the
      // purchase button would not be wired. TrialLength fills the first placeholder of the
      // resource string, so the day count shown follows the view model, whatever the resource is
      // named.
      TrialButton.Description = string.Format(Properties.Resources.LicensingWizard_ThirtyDayFreeTrial, ((WizardViewModel)DataContext).TrialLength);
    }

    /// <summary>
    /// Sets up the trial extension request workflow.
    /// </summary>
    private void TrialLicenseExtensionRequestWorkflowSetup()
    {
      // The extension page shares the request page's back and close handlers, so going back from
      // either trial tab returns to the home screen.
      TrialLicenseExtensionRequestPage.BackButtonClicked += OnTrialLicenseRequestPageBackButtonClicked;
      TrialLicenseExtensionRequestPage.CloseButtonClicked += OnTrialLicenseRequestCloseButtonClicked;
      
      TrialExpirationButton.ButtonClicked += OnTrialLicenseExtensionButtonClicked;
    }

    #endregion

    #region Purchase License workflow

    /// <summary>
    /// Sets up the purchase license button.
    /// </summary>
    private void PurchaseLicenseSetup()
    {
      PurchaseButton.ButtonClicked += OnPurchaseButtonClicked;
    }

    #endregion

    #region Transfer Key Workflow

    /// <summary>
    /// This method wires the transfer key button on the home screen and the two transfer pages.
    /// Back on the first page returns to the home screen, on the success page to the first page.
    /// </summary>
    private void TransferKeySetup()
    {
      TransferKeyButton.ButtonClicked += OnTransferKeyButtonClicked;
      TransferKeyPage.BackButtonClicked += OnTransferKeyPageBackButtonClicked;
      TransferKeyPage.NextButtonClicked += OnTransferKeyPageNextButtonClicked;
      TransferKeyPage.CloseButtonClicked += OnTransferKeyPageCloseButtonClicked;
      TransferKeySuccessPage.BackButtonClicked += OnTransferKeySuccessPageBackButtonClicked;
      TransferKeySuccessPage.CloseButtonClicked += OnTransferKeySuccessPageCloseButtonClicked;
    }

    #endregion

    #endregion

    #region Product key validation event handlers

    /// <summary>
    /// When the button to validate a new product key button is clicked
    /// </summary>
    private void OnProductButtonClicked(object sender, EventArgs e)
    {
      // Each workflow TabControl overlays HomeScreen in grid row 1. Showing one workflow must hide
      // HomeScreen, and leaving it must restore HomeScreen, so that only one layer is visible at a
      // time.
      ProductKeyWorkflow.Visibility = Visibility.Visible;
      HomeScreen.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// When the back button is clicked on insert key page
    /// </summary>
    private void OnInsertProductKeyPageBackButtonClicked(object sender, EventArgs e)
    {
      HomeScreen.Visibility = Visibility.Visible;
      // The workflow is hidden but its selected tab is not reset. Re-entering it from the home
      // screen shows whichever tab was last selected.
      ProductKeyWorkflow.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// When the next button is clicked on insert key page
    /// </summary>
    private void OnInsertProductKeyPageNextButtonClicked(object sender, EventArgs e)
    {
      // The online page is asked to start activation at once. Because the tab switch is queued,
      // the request starts while the insert-key tab is still the one displayed.
      SelectTabItem(ProductKeyWorkflow, "OnlineActivation");
      OnlineActivationPage.RequestActivation();
    }

    /// <summary>
    /// When the close button is clicked on insert key page
    /// </summary>
    private void OnInsertProductKeyPageCloseButtonClicked(object sender, EventArgs e)
    {
      // The page's own close buttons go straight to Close and skip CancelCommand. Only the header
      // close button in OnCancelWizard runs the view model's cancel logic.
      OnClickCloseButton(sender, null);
    }

    /// <summary>
    /// When the offline activation link is clicked on insert key page
    /// </summary>
    private void OnInsertProductKeyPageNoInternetLinkClicked(object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "OfflineActivation");
    }

    /// <summary>
    /// When the back button is clicked on online activation page
    /// </summary>
    private void OnOnlineActivationPageBackButtonClicked(object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "InsertProductKey");
    }

    /// <summary>
    /// When the next button is clicked on online activation page
    /// </summary>
    private void OnOnlineActivationPageNextButtonClicked(object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "ProductKeyValidated");
    }

    /// <summary>
    /// When the close button is clicked on online activation page
    /// </summary>
    private void OnOnlineActivationPageCloseButtonClicked(object sender, EventArgs e)
    {
      OnClickCloseButton(sender, null);
    }

    /// <summary>
    /// When back button is clicked on offline activation page
    /// </summary>
    private void OnOfflineActivationPageBackButtonClicked(object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "InsertProductKey");
    }

    /// <summary>
    /// When close button is clicked on offline activation page
    /// </summary>
    private void OnOfflineActivationPageCloseButtonClicked(object sender, EventArgs e)
    {
      OnClickCloseButton(sender, null);
    }

    /// <summary>
    /// When the close button is clicked on the validated products page
    /// </summary>
    private void OnProductKeyValidatedPageCloseButtonClicked(object sender, EventArgs e)
    {
      OnClickCloseButton(sender, null);
    }

    /// <summary>
    /// When the button to start web portal offline activation is clicked
    /// </summary>
    private void OnOfflineActivationPageWebPortalButtonClicked(Object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "OfflineWebPortalActivationStepOne");
    }

    /// <summary>
    /// When the next button is clicked on offline activation step one page
    /// </summary>
    private void OnOfflineWebPortalActivationPageStepOneNextButtonClicked(object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "OfflineWebPortalActivationStepTwo");
    }

    /// <summary>
    /// When the back button is clicked on offline activation step one page
    /// </summary>
    private void OnOfflineWebPortalActivationPageStepOneBackButtonClicked(object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "OfflineActivation");
    }

    /// <summary>
    /// When the close button is clicked on offline activation step one page
    /// </summary>
    private void OnOfflineWebPortalActivationPageStepOneCloseButtonClicked(object sender, EventArgs e)
    {
      OnClickCloseButton(sender, null);
    }

    /// <summary>
    /// When the next button is clicked on offline activation step two page
    /// </summary>
    private void OnOfflineWebPortalActivationPageStepTwoNextButtonClicked(object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "OfflineWebPortalActivationStepThree");
    }

    /// <summary>
    /// When the back button is clicked on offline activation step two page
    /// </summary>
    private void OnOfflineWebPortalActivationPageStepTwoBackButtonClicked(object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "OfflineWebPortalActivationStepOne");
    }

    /// <summary>
    /// When the close button is clicked on offline activation step two page
    /// </summary>
    private void OnOfflineWebPortalActivationPageStepTwoCloseButtonClicked(object sender, EventArgs e)
    {
      OnClickCloseButton(sender, null);
    }

    /// <summary>
    /// When the next button is clicked on offline activation step three page
    /// </summary>
    private void OnOfflineWebPortalActivationPageStepThreeNextButtonClicked(object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "OfflineWebPortalActivationSuccess");
    }

    /// <summary>
    /// When the back button is clicked on offline activation step three page
    /// </summary>
    private void OnOfflineWebPortalActivationPageStepThreeBackButtonClicked(object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "OfflineWebPortalActivationStepTwo");
    }

    /// <summary>
    /// When the close button is clicked on offline activation step three page
    /// </summary>
    private void OnOfflineWebPortalActivationPageStepThreeCloseButtonClicked(object sender, EventArgs e)
    {
      OnClickCloseButton(sender, null);
    }

    /// <summary>
    /// When the close button is clicked on offline activation success page
    /// </summary>
    private void OnOfflineWebPortalActivationPageSuccessCloseButtonClicked(object sender, EventArgs e)
    {
      OnClickCloseButton(sender, null);
    }

    /// <summary>
    /// When the button to start email offline activation is clicked
    /// </summary>
    private void OnOfflineActivationPageEmailButtonClicked(Object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "OfflineEmailActivationStepOne");
    }

    /// <summary>
    /// When the next button is clicked on offline activation step one page
    /// </summary>
    private void OnOfflineEmailActivationPageStepOneNextButtonClicked(object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "OfflineEmailActivationStepTwo");
    }

    /// <summary>
    /// When the back button is clicked on offline activation step one page
    /// </summary>
    private void OnOfflineEmailActivationPageStepOneBackButtonClicked(object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "OfflineActivation");
    }

    /// <summary>
    /// When the close button is clicked on offline activation step one page
    /// </summary>
    private void OnOfflineEmailActivationPageStepOneCloseButtonClicked(object sender, EventArgs e)
    {
      OnClickCloseButton(sender, null);
    }

    /// <summary>
    /// When the next button is clicked on offline activation step two page
    /// </summary>
    private void OnOfflineEmailActivationPageStepTwoNextButtonClicked(object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "OfflineEmailActivationStepThree");
    }

    /// <summary>
    /// When the back button is clicked on offline activation step two page
    /// </summary>
    private void OnOfflineEmailActivationPageStepTwoBackButtonClicked(object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "OfflineEmailActivationStepOne");
    }

    /// <summary>
    /// When the close button is clicked on offline activation step two page
    /// </summary>
    private void OnOfflineEmailActivationPageStepTwoCloseButtonClicked(object sender, EventArgs e)
    {
      OnClickCloseButton(sender, null);
    }

    /// <summary>
    /// When the next button is clicked on offline activation step three page
    /// </summary>
    private void OnOfflineEmailActivationPageStepThreeNextButtonClicked(object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "OfflineEmailActivationSuccess");
    }

    /// <summary>
    /// When the back button is clicked on offline activation step three page
    /// </summary>
    private void OnOfflineEmailActivationPageStepThreeBackButtonClicked(object sender, EventArgs e)
    {
      SelectTabItem(ProductKeyWorkflow, "OfflineEmailActivationStepTwo");
    }

    /// <summary>
    /// When the close button is clicked on offline activation step three page
    /// </summary>
    private void OnOfflineEmailActivationPageStepThreeCloseButtonClicked(object sender, EventArgs e)
    {
      OnClickCloseButton(sender, null);
    }

    /// <summary>
    /// When the close button is clicked on offline activation success page
    /// </summary>
    private void OnOfflineEmailActivationPageSuccessCloseButtonClicked(object sender, EventArgs e)
    {
      OnClickCloseButton(sender, null);
    }

    /// <summary>
    /// When the C2V button is clicked on either offline activation step one page
    /// </summary>
    private void OnOfflineActivationC2VButtonClicked(object sender, EventArgs e)
    {
      ((WizardViewModel)DataContext).CollectInformationCommand.Execute(null);
    }

    /// <summary>
    /// When the V2C button is clicked on either offline activation step three page; the page
    /// shows the result and lets Next on only for an applied file.
    /// </summary>
    private void OnOfflineActivationV2CButtonClicked(object sender, EventArgs e)
    {
      ((WizardViewModel)DataContext).UpdateFromFileCommand.Execute(null);
    }

    #endregion

    #region Hard lock key validation event handlers

    /// <summary>
    /// When the button to validate a hard lock key button is clicked
    /// </summary>
    private void OnPortLockButtonClicked(object sender, EventArgs e)
    {
      HardLockKeyWorkflow.Visibility = Visibility.Visible;
      HomeScreen.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// When the back button is clicked on hard lock key check activation page
    /// </summary>
    private void OnHardLockKeyCheckPageBackButtonClicked(object sender, EventArgs e)
    {
      HardLockKeyWorkflow.Visibility = Visibility.Hidden;
      HomeScreen.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// When the close button is clicked on hard lock key check activation page
    /// </summary>
    private void OnHardLockKeyCheckPageCloseButtonClicked(object sender, EventArgs e)
    {
      OnClickCloseButton(sender, null);
    }

    #endregion


    #region Network license activation event handlers

    /// <summary>
    /// When the button to validate network license button is clicked
    /// </summary>
    private void OnNetworkLicenseButtonClicked(object sender, EventArgs e)
    {
      NetworkLicenseWorkflow.Visibility = Visibility.Visible;
      HomeScreen.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// When the back button is clicked on network license activation page
    /// </summary>
    private void OnNetworkLicenseCheckPageBackButtonClicked(object sender, EventArgs e)
    {
      NetworkLicenseWorkflow.Visibility = Visibility.Hidden;
      HomeScreen.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// When the next button is clicked on network license activation page
    /// </summary>
    private void OnNetworkLicenseCheckPageNextButtonClicked(object sender, EventArgs e)
    {
      // There is no async check between the network page's Next and the success tab. Whatever
      // validation the page does must happen before it raises NextButtonClicked.
      SelectTabItem(NetworkLicenseWorkflow, "NetworkLicenseActivationSuccess");
    }

    /// <summary>
    /// When the close button is clicked on network license activation page
    /// </summary>
    private void OnNetworkLicenseCheckPageCloseButtonClicked(object sender, EventArgs e)
    {
      OnClickCloseButton(sender, null);
    }

    /// <summary>
    /// When the back button is clicked on network license activation success page
    /// </summary>
    private void OnNetworkLicenseActivationPageSuccessBackButtonClicked(object sender, EventArgs e)
    {
      SelectTabItem(NetworkLicenseWorkflow, "NetworkLicenseCheck");
    }
    /// <summary>
    /// When the close button is clicked on network license activation success page
    /// </summary>
    private void OnNetworkLicenseActivationPageSuccessCloseButtonClicked(object sender, EventArgs e)
    {
      OnClickCloseButton(sender, null);
    }
    #endregion

    #region Transfer Key event handlers

    /// <summary>
    /// When the button to transfer a key is clicked
    /// </summary>
    private void OnTransferKeyButtonClicked(object sender, EventArgs e)
    {
      TransferKeyWorkflow.Visibility = Visibility.Visible;
      HomeScreen.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// When the back button is clicked on transfer key page
    /// </summary>
    private void OnTransferKeyPageBackButtonClicked(object sender, EventArgs e)
    {
      TransferKeyWorkflow.Visibility = Visibility.Hidden;
      HomeScreen.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// On the event for the Key transfer complete
    /// </summary>
    private void OnTransferKeyPageNextButtonClicked(object sender, EventArgs e)
    {
      // The success tab is shown as soon as the transfer page raises Next, so the transfer must be
      // finished by then.
      SelectTabItem(TransferKeyWorkflow, "TransferKeySuccess");
    }

    /// <summary>
    /// When the close button is clicked on transfer key page
    /// </summary>
    private void OnTransferKeyPageCloseButtonClicked(object sender, EventArgs e)
    {
      OnClickCloseButton(sender, null);
    }

    /// <summary>
    /// When the back button is clicked on transfer key success page
    /// </summary>
    private void OnTransferKeySuccessPageBackButtonClicked(object sender, EventArgs e)
    {
      SelectTabItem(TransferKeyWorkflow, "TransferKey");
    }

    /// <summary>
    /// When the close button is clicked on transfer key success page
    /// </summary>
    private void OnTransferKeySuccessPageCloseButtonClicked(object sender, EventArgs e)
    {
      OnClickCloseButton(sender, null);
    }
    #endregion

    #region Trial license event handlers

    /// <summary>
    /// When the button to request trial version is clicked
    /// </summary>
    private void OnTrialLicenseButtonClicked(object sender, EventArgs e)
    {
      TrialLicenseWorkflow.Visibility = Visibility.Visible;
      HomeScreen.Visibility = Visibility.Hidden;
      // The trial request and trial extension share one TabControl. The tab is picked explicitly
      // on each entry so that the control does not reopen on whichever trial page was used last.
      SelectTabItem(TrialLicenseWorkflow, "TrialLicenseRequest");
      // RequestTrial is called before the queued tab switch runs. The page therefore begins its
      // request while it is not yet the selected tab.
      TrialLicenseRequestPage.RequestTrial();
    }

    /// <summary>
    /// When the back button is clicked on trial license request page
    /// </summary>
    private void OnTrialLicenseRequestPageBackButtonClicked(object sender, EventArgs e)
    {
      TrialLicenseWorkflow.Visibility = Visibility.Hidden;
      HomeScreen.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// When the close button is clicked
    /// </summary>
    private void OnTrialLicenseRequestCloseButtonClicked(object sender, EventArgs e)
    {
      OnClickCloseButton(sender, null);
    }

    /// <summary>
    /// When the button to request an extention for the trial license
    /// </summary>
    private void OnTrialLicenseExtensionButtonClicked(object sender, EventArgs e)
    {
      TrialLicenseWorkflow.Visibility = Visibility.Visible;
      HomeScreen.Visibility = Visibility.Hidden;
      // The same ordering applies here: RequestTrialExtension starts before the extension tab
      // becomes selected.
      SelectTabItem(TrialLicenseWorkflow, "TrialLicenseExtensionRequest");
      TrialLicenseExtensionRequestPage.RequestTrialExtension();
    }
    #endregion

    #region Purchase License event handlers

    /// <summary>
    /// When the button to purchase a license button is clicked
    /// </summary>
    private void OnPurchaseButtonClicked(object sender, EventArgs e)
    {
      // PurchaseLink goes to Process.Start, which hands the string to the shell, so the view model
      // must supply something the shell can open. A null or empty value makes Process.Start throw.
      Process.Start(new ProcessStartInfo(((WizardViewModel)DataContext).PurchaseLink) { UseShellExecute = true });
    }
    #endregion

    #region General event handlers

    private void OnWindowMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Dragging is limited to presses whose source is the Header grid itself. A press on the
      // close button or on any page content does not start DragMove, so those controls keep their
      // clicks.
      if (e.Source is Grid element && element.Name == "Header")
        DragMove();
    }

    /// <summary>
    /// When the close button is clicked
    /// </summary>
    private void OnCancelWizard(object sender, RoutedEventArgs e)
    {
      ((WizardViewModel)DataContext)?.CancelCommand.Execute(this);
      // The cancel command runs first so the view model can react before the window closes. The
      // null-conditional skips it when DataContext is null, but a DataContext of another type
      // still throws on the cast.
      OnClickCloseButton(sender, e);
    }

    private void OnClickCloseButton(object sender, RoutedEventArgs e)
    {
      // Close is the single exit for every page. Any close-time logic added here applies to the
      // header button and to every page's close button alike.
      Close();
    }

    #endregion

    #region Helper methods

    /// <summary>
    /// Select a tab item in a tab control.
    /// </summary>
    private void SelectTabItem(TabControl tabControl, string tabItemName)
    {
        // Selection is queued on the dispatcher rather than set now, so it runs after the current
        // click handler returns. Callers must not rely on the tab being selected when this method
        // returns. In particular, a call made right after it, such as RequestActivation or
        // RequestTrial, runs before the tab switch takes effect.
        this.Dispatcher.BeginInvoke(new Action(() => {
            // Tabs are matched by their Header string, so each name passed in must equal a Header
            // in WizardView.xaml exactly. An unknown name leaves the current tab selected with no
            // error. Two tabs with the same Header would make SingleOrDefault throw inside the
            // dispatcher callback, so every Header within one TabControl must stay unique.
            if (tabControl.Items.OfType<TabItem>().SingleOrDefault(n => (string)n.Header == tabItemName) == null)
                return;

            // The lookup is repeated here rather than reused from the check above. Both passes
            // scan the same Items collection, so they find the same tab.
            tabControl.SelectedItem = tabControl.Items.OfType<TabItem>().SingleOrDefault(n => (string)n.Header == tabItemName);
        }));
      
    }
    #endregion
  }
}
