/*
 * Models one licensed product as a set of feature view models and derives every status flag from
 * those features on each read, caching nothing. Values that must agree across features (license
 * type, concurrency, trial duration) give the shared value or a fallback when features differ.
 * Accessibility keeps only the flags that every feature has. Network seat counts feed
 * detachability, availability and the warning flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.UI.ViewModels;

public class LicenseProductViewModel
{
    public int Id { get; set; }

    public string Name { get; set; }

    public LicenseViewModel License { get; set; }

    public bool IsCommuter { get; set; }

    public int MaxDetachDays { get; set; }

    public string ParentId { get; set; }

    public string ParentHostName { get; set; }

    /// <summary>
    /// True for a network product whose features all allow detaching, but which is neither
    /// returnable (it has no parent) nor currently detachable (a feature blocks it, or no seat is
    /// free).
    /// </summary>
    public bool HasWarning
    {
        get
        {
            return IsNetwork && DetachEnabled && !IsReturnable && !IsDetachable;
        }
    }

    /// <summary>
    /// Free seats are the shared concurrency minus the highest login count, for example 10 minus 3
    /// gives 7. If features disagree on concurrency, Concurrency is null and so is the result;
    /// non-network products always give null.
    /// </summary>
    public int? SeatsFree
    {
        get
        {
            if (IsNetwork)
            {
                return this.Concurrency - LoginCount;
            }

            return null;
        }
    }

    public List<LicenseFeatureViewModel> Features { get; set; }

    public bool IsNetwork
    {
        get
        {
            return (Accessibility & LicenseFeatureAccessibility.Network) == LicenseFeatureAccessibility.Network;
        }
    }

    public bool IsRemoteDesktop
    {
        get
        {
            return (Accessibility & LicenseFeatureAccessibility.RemoteDesktop) == LicenseFeatureAccessibility.RemoteDesktop;
        }
    }

    public bool IsVirtualMachine
    {
        get
        {
            return (Accessibility & LicenseFeatureAccessibility.VirtualMachine) == LicenseFeatureAccessibility.VirtualMachine;
        }
    }

    public bool IsTrial
    {
        get
        {
            return Features.Any(f => f.IsTrial);
        }
    }

    public bool IsConcurrencyInconsistent
    {
        get
        {
            if (IsNetwork)
            {
                return !Concurrency.HasValue;
            }

            return false;
        }
    }

    public bool IsDetachable
    {
        get
        {
            // Every feature must allow detaching, and at least one seat must be free. A null
            // SeatsFree (non-network product or inconsistent concurrency) counts as not
            // detachable.
            if (Features.All(f => f.Detachable))
            {
                int? val = this.SeatsFree;
                return val.GetValueOrDefault() > 0 && val.HasValue;
            }
            return false;
        }
    }

    public bool IsReturnable
    {
        // A ParentId of "0" marks a product that has no parent. Any other value, including null,
        // counts as returnable.
        get { return ParentId != "0"; }
    }

    public bool DetachEnabled
    {
        get
        {
            return Features.All(f => f.DetachEnabled);
        }
    }

    public ExpirationDateStatus ExpirationStatus
    {
        get
        {
            return ExpirationDateHelper.GetExpirationStatus(this.ExpirationDate);
        }
    }

    public bool IsExpired
    {
        get
        {
            return ExpirationStatus == ExpirationDateStatus.Expired;
        }
    }

    public bool IsTimeBased
    {
        get
        {
            return LicenseType == LicenseModelType.TimePeriod || LicenseType == LicenseModelType.ExpirationDate;
        }
    }

    public DateTime? ExpirationDate
    {
        get
        {
            if (Features == null || Features.Count == 0)
                return null;

            // Strips the time part, then takes the earliest date. Nullable Min ignores features
            // with no date and gives null only when none has a date; Distinct does not change the
            // minimum.
            return Features.Select(x => x.ExpirationDate?.Date).Distinct().Min();
        }
    }

    public LicenseFeatureAccessibility Accessibility
    {
        get
        {
            // Starts from all three flags and ANDs in each feature's flags, so only flags shared
            // by every feature survive. For example, Network|RemoteDesktop and Network give
            // Network; an empty feature list keeps all three.
            LicenseFeatureAccessibility value = LicenseFeatureAccessibility.RemoteDesktop | LicenseFeatureAccessibility.Network | LicenseFeatureAccessibility.VirtualMachine;

            foreach (var x in Features.Select(x => x.Accessibility))
            {
                value &= x;
            }

            return value;
        }
    }

    public LicenseModelType LicenseType
    {
        get
        {
            if (Features == null || Features.Count == 0)
                return LicenseModelType.Unknown;

            // Gives the first feature's type only if every feature has the same one. Any mismatch,
            // or no features, gives Unknown.
            var firstValue = Features.First().LicenseType;

            var consistentValue = Features.All(x => x.LicenseType == firstValue);

            if (consistentValue == false)
                return LicenseModelType.Unknown;

            return firstValue;
        }
    }

    // Get max value in case login count is not consistent between features (until server sends max already)

    public int LoginCount
    {
        get
        {
            return Features.Max(x => x.LoginCount).Value;
        }
    }

    public int? Concurrency
    {
        get
        {
            if (Features == null || Features.Count == 0)
                return null;

            var firstValue = Features.First().Concurrency;

            // Nullable equality also counts two nulls as equal, so all-null features give null
            // here just as a mismatch does.
            var consistentValue = Features.All(x => x.Concurrency == firstValue);

            if (consistentValue == false)
                return null;

            return firstValue;
        }
    }

    public TimeSpan? TrialDuration
    {
        get
        {
            if (Features == null || Features.Count == 0)
                return null;

            var firstValue = Features.First().TrialDuration;

            var consistentValue = Features.All(x => x.TrialDuration == firstValue);

            if (consistentValue == false)
                return null;

            return firstValue;
        }
    }

    public bool IsLoggedIn { get; set; }

    public bool IsAvailable
    {
        get
        {
            // An unexpired product is always available. An expired product is available only if it
            // is a network product with at least one free seat.
            if (IsExpired)
            {
                if (IsNetwork)
                {
                    // only network licenses can be expired but still available
                    int? val = this.SeatsFree;
                    return val.GetValueOrDefault() > 0 && val.HasValue;
                }

                return false;
            }

            return true;
        }
    }
}
