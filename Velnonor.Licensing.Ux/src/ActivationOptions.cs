/*
 * Holds the values used for licence activation: trial length, whether updates are supported,
 * whether the options panel starts expanded, and three strings for email, web portal address and
 * purchase link. One constructor reads the three strings from the application's default settings;
 * the other takes all six values from the caller.
 */
using System;

namespace Velnonor.Licensing.Ux
{
    public class ActivationOptions
    {
        /// <summary>
        /// The three strings are read from Properties.Settings.Default once, here, so later changes
        /// to those settings do not reach this instance.
        /// </summary>
        public ActivationOptions(int trialLength, bool supportsUpdates, bool isOptionsPanelExpanded)
        {
            this.TrialLength = trialLength;
            this.SupportsUpdates = supportsUpdates;
            this.IsOptionsPanelExpanded = isOptionsPanelExpanded;
            this.ActivationEmail = Properties.Settings.Default.TrialActivationEmail;
            this.WebPortalActivationAddress = Properties.Settings.Default.WebPortalActivationLink;
            this.PurchaseLink = Properties.Settings.Default.PurchaseLink;
        }


        /// <summary>
        /// Stores every argument as given, with no null or range check, so a null string or
        /// negative trial length is kept unchanged.
        /// </summary>
        public ActivationOptions(
            int trialLength, 
            bool supportsUpdates, 
            bool isOptionsPanelExpanded, 
            String activationEmail, 
            String webPortalActivationAddress,
            String purchaseLink)
        {
            this.TrialLength = trialLength;
            this.SupportsUpdates = supportsUpdates;
            this.IsOptionsPanelExpanded = isOptionsPanelExpanded;
            this.ActivationEmail = activationEmail;
            this.WebPortalActivationAddress = webPortalActivationAddress;
            this.PurchaseLink = purchaseLink;
        }

        /// <summary>
        /// All properties have public setters, so any value can still change after construction.
        /// </summary>
        public bool SupportsUpdates { get; set; }
        public int TrialLength { get; set; }
        public bool IsOptionsPanelExpanded { get; set; }

        public String ActivationEmail { get; set; }
        public String WebPortalActivationAddress { get; set; }
        public String PurchaseLink { get; set; }
    }
}
