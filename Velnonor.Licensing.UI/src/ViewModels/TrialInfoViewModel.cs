/*
 * Wraps optional trial data; CanStart is true with no trial, or when DaysLeft is at least zero and
 * the trial has not been started.
 */
using Velnonor.Licensing.Service.Library.Common;
using Velnonor.Licensing.Service.Library.ServerToApp;

namespace Velnonor.Licensing.UI.ViewModels;

public class TrialInfoViewModel
{
    public TrialInformation? Trial { get; set; }

    public bool CanStart => Trial == null || Trial.DaysLeft >= 0 && Trial.State != LicenseStateEnum.LicenseStateStarted;
}
