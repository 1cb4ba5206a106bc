/*
 * Activation settings: trial length, whether updates are supported, whether the options panel
 * starts expanded, and the email, web portal address and purchase link to offer. All are passed to
 * the single constructor and remain settable afterwards.
 */
namespace Velnonor.Licensing.Core.Model
{
    public class ActivationOptions
    {
        public ActivationOptions(int trialLength, bool supportsUpdates, bool isOptionsPanelExpanded, string activationEmail, string webPortalActivationAddress, string purchaseLink)
        {
            TrialLength = trialLength;
            SupportsUpdates = supportsUpdates;
            IsOptionsPanelExpanded = isOptionsPanelExpanded;
            ActivationEmail = activationEmail;
            WebPortalActivationAddress = webPortalActivationAddress;
            PurchaseLink = purchaseLink;
        }

        public bool SupportsUpdates { get; set; }

        public int TrialLength { get; set; }

        public bool IsOptionsPanelExpanded { get; set; }

        public string ActivationEmail { get; set; }

        public string WebPortalActivationAddress { get; set; }

        public string PurchaseLink { get; set; }
    }
}
