/*
 * An immutable display snapshot of one product inside a licence, with derived flags for the trial
 * badge, the seat display and update progress. The full constructor takes every value; the shorter
 * one takes the licence type, host and update status from the licence view model and the rest from
 * the product view model.
 */
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.UI.Models;

namespace Velnonor.Licensing.UI.ViewModels;
public class SimpleLicenseProductViewModel
{
    public SimpleLicenseProductViewModel(
        string licenseId,
        LicenseModelHaspType licenseType,
        int licenseProductId,
        string licenseProductName,
        string hostname,
        bool isNetwork,
        int? seatsFree,
        bool isInUse,
        bool isExpired,
        bool isTrial,
        LicenseUpdateStatus updateStatus,
        bool canBeUpdated)
    {
        LicenseId = licenseId;
        LicenseType = licenseType;
        LicenseProductId = licenseProductId;
        LicenseProductName = licenseProductName;
        HostName = hostname;
        IsNetwork = isNetwork;
        SeatsFree = seatsFree;
        IsInUse = isInUse;
        IsExpired = isExpired;
        IsTrial = isTrial;
        UpdateStatus = updateStatus;
        CanBeUpdated = canBeUpdated;
    }

    /// <summary>
    /// productModel must not be null, since its members are read during chaining. The product's
    /// IsLoggedIn becomes IsInUse, and the licenseProductId argument is used rather than the
    /// product's own id.
    /// </summary>
    public SimpleLicenseProductViewModel(
        string licenseId, 
        int licenseProductId, 
        LicenseViewModel licenseModel, 
        LicenseProductViewModel productModel,
        bool canBeUpdated)
        : this(
            licenseId,
            licenseModel.HaspType,
            licenseProductId,
            productModel.Name,
            licenseModel.HostName,
            productModel.IsNetwork,
            productModel.SeatsFree,
            productModel.IsLoggedIn,
            productModel.IsExpired,
            productModel.IsTrial,
            licenseModel.UpdateStatus,
            canBeUpdated)
    {

    }

    public string LicenseId { get; }
    public LicenseModelHaspType LicenseType { get; }
    public int LicenseProductId { get; }
    public string LicenseProductName { get; }
    public string HostName { get; }
    public bool IsNetwork { get; }
    public int? SeatsFree { get; }
    public bool IsInUse { get; }
    public bool IsExpired { get; }
    public bool IsTrial { get; }
    public LicenseUpdateStatus UpdateStatus { get; }
    /// <summary>
    /// True only for the Queued and Updating states.
    /// </summary>
    public bool IsUpdating => UpdateStatus is LicenseUpdateStatus.Queued or LicenseUpdateStatus.Updating;
    public bool CanBeUpdated { get; }

    /// <summary>
    /// Null seats count as available: null gives true, 0 gives false, and 3 gives true.
    /// </summary>
    public bool AreSeatsAvailable => SeatsFree == null || SeatsFree > 0;
    public bool ShowTrialBadge => !IsExpired && IsTrial;
    /// <summary>
    /// Seats are shown only for a network product that has not expired and has a free seat or no
    /// seat count.
    /// </summary>
    public bool ShowNetworkSeats => !IsExpired && IsNetwork && AreSeatsAvailable;
    public bool IsLicenseProductNameEmpty => string.IsNullOrWhiteSpace(LicenseProductName);
}
