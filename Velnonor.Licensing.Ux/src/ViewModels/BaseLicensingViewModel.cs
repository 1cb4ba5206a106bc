/*
 * Holds the trial state shared by the licensing view models. The constructor looks up the trial
 * and trial-extension URLs from the application code and culture. Derived classes set
 * `TrialLength` and then call `UpdateTrialInformation` with the current trial feature data. That
 * call fills the expiration note and may raise the expired flag. The two availability properties
 * combine that flag with whether the matching URL is non-empty.
 */
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Ux.Helpers;
using Velnonor.Licensing.Ux.Properties;
using Velnonor.Licensing.Core;
using System;

namespace Velnonor.Licensing.Ux.ViewModels
{
    public class BaseLicensingViewModel
    {
        protected bool _canStartTrial;
        protected string _trialUrl;
        protected string _trialExtensionUrl;

        protected string _applicationCode;
        protected string _currentCultureName;

        public BaseLicensingViewModel(string applicationCode, string currentCultureName)
        {
            _applicationCode = applicationCode;
            _currentCultureName = currentCultureName;

            // Both URLs are resolved once here, so a later culture change does not update them.
            _trialUrl = UrlManagerHelper.GetTrialUrl(_applicationCode, _currentCultureName);
            _trialExtensionUrl = UrlManagerHelper.GetTrialExtensionUrl(_applicationCode, _currentCultureName);
        }

        public string TextExpirationNote { get; protected set; }
        public bool IsTrialExpired { get; protected set; }
        public int TrialLength { get; protected set; }

        public bool IsTrialAvailable => (!IsTrialExpired && !string.IsNullOrEmpty(_trialUrl));
        public bool IsTrialExtensionAvailable => (IsTrialExpired && !string.IsNullOrEmpty(_trialExtensionUrl));
        
        /// <summary>
        /// Recomputed from the current time on each read, so a length of 14 read on day D yields
        /// D+14.
        /// </summary>
        public DateTime TrialExpirationDate => DateTime.Now.AddDays(TrialLength);

        protected void UpdateTrialInformation(TemporaryFeatureInfo trialFeatureInfo)
        {
            TextExpirationNote = string.Empty;

            _canStartTrial = GenericHelper.ValidateTrialStatus(trialFeatureInfo);

            if (_canStartTrial)
            {
                // Uses `TrialLength`, so a derived class must set it before calling this method.
                TextExpirationNote = string.Format(Properties.Resources.ActivationViewModel_TextExpirationNote, TrialLength, TrialExpirationDate);
            }
            else
            {
                if (trialFeatureInfo.DaysLeft < 0)
                {
                    // This method only ever sets the flag to true; it never clears it.
                    IsTrialExpired = true;
                }

                // Checked independently of `DaysLeft`. With `DaysLeft` 0 and a finish date of
                // today, the expired note appears but `IsTrialExpired` stays false.
                if (DateTime.Compare(trialFeatureInfo.FinishDate, DateTime.Now.Date) <= 0)
                {
                    TextExpirationNote = string.Format(Properties.Resources.ActivationViewModel_TrialExpiredNote,
                                                        trialFeatureInfo.TotalDays,
                                                        trialFeatureInfo.FinishDate);
                }
            }
        }
    }
}
