/*
 * Maps licences between three shapes: the service's protobuf messages, the LicenseModel tree and
 * the LicenseViewModel tree. Messages reach the view through ToModel, which chains
 * ToDto(LicenseMsg) and ToViewModel. ToDto(LicenseViewModel) and ToApiObject go the other way.
 * Each licence is copied together with its products and their features into new lists. Not every
 * field makes every trip: ToViewModel leaves SeatsFree unset on products, ToDto(LicenseViewModel)
 * drops IsRemoteHost and IsUpdatable, and VendorId is never read from or written to a message.
 */
using System;
using System.Linq;
using Google.Protobuf.WellKnownTypes;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Service.Library.Common;
using Velnonor.Licensing.UI.ViewModels;

namespace Velnonor.Licensing.UI.Helpers;

/// <summary>
/// Converts licences between the cache's models, the view models and the service's messages.
/// </summary>
public static class LicenseConverter
{
    /// <summary>
    /// The product overload has no access to the licence, so each product's back-reference is
    /// filled in after the products list is built.
    /// </summary>
    public static LicenseViewModel ToViewModel(this LicenseModel model)
    {
        // A null host name becomes an empty string; the other values are copied as they are.
        var license = new LicenseViewModel
        {
            Id = model.Id,
            Type = model.Type,
            VendorId = model.VendorId,
            IsLocked = model.IsLocked,
            IsRehostable = model.IsRehostable,
            HostName = model.HostName ?? string.Empty,
            IpAddress = model.IpAddress,
            IsRemoteHost = model.IsRemoteHost,
            IsUpdatable = model.IsUpdatable,
            UpdateStatus = model.UpdateStatus
        };
        license.Products = model.Products.Select(x => x.ToViewModel()).ToList();
        // Points every product's License at this licence view model.
        license.Products.ForEach(x => x.License = license);
        return license;
    }

    /// <summary>
    /// Maps a product and all its features. SeatsFree is not copied, so the view model keeps
    /// whatever value it starts with.
    /// </summary>
    public static LicenseProductViewModel ToViewModel(this LicenseProductModel model)
    {
        return new LicenseProductViewModel
        {
            Id = model.Id,
            Name = model.Name,
            IsCommuter = model.IsCommuter,
            MaxDetachDays = model.MaxDetachDays,
            ParentId = model.ParentId,
            ParentHostName = model.ParentHostName,
            IsLoggedIn = model.IsLoggedIn,
            Features = model.Features.Select(x => new LicenseFeatureViewModel
            {
                Id = x.Id,
                Name = x.Name,
                ExpirationDate = x.ExpirationDate,
                Accessibility = x.Accessibility,
                LicenseType = x.LicenseType,
                Concurrency = x.Concurrency,
                Detachable = x.Detachable,
                DetachEnabled = x.DetachEnabled,
                Usable = x.Usable,
                TrialDuration = x.TrialDuration,
                LoginCount = x.LoginCount,
                LoginLimit = x.LoginLimit
            }).ToList()
        };
    }

    /// <summary>
    /// Reverse of ToViewModel, producing new model objects; a product whose SeatsFree is null gets
    /// 0.
    /// </summary>
    public static LicenseModel ToDto(this LicenseViewModel viewModel)
    {
        return new LicenseModel
        {
            Id = viewModel.Id,
            Type = viewModel.Type,
            VendorId = viewModel.VendorId,
            IsLocked = viewModel.IsLocked,
            IsRehostable = viewModel.IsRehostable,
            HostName = viewModel.HostName,
            IpAddress = viewModel.IpAddress,
            UpdateStatus = viewModel.UpdateStatus,
            Products = viewModel.Products.Select(x => new LicenseProductModel
            {
                Id = x.Id,
                Name = x.Name,
                IsCommuter = x.IsCommuter,
                MaxDetachDays = x.MaxDetachDays,
                ParentId = x.ParentId,
                ParentHostName = x.ParentHostName,
                SeatsFree = x.SeatsFree ?? 0,
                IsLoggedIn = x.IsLoggedIn,
                Features = x.Features.Select(f => new LicenseFeatureModel
                {
                    Id = f.Id,
                    Name = f.Name,
                    ExpirationDate = f.ExpirationDate,
                    Accessibility = f.Accessibility,
                    LicenseType = f.LicenseType,
                    Concurrency = f.Concurrency,
                    Detachable = f.Detachable,
                    DetachEnabled = f.DetachEnabled,
                    Usable = f.Usable,
                    TrialDuration = f.TrialDuration,
                    LoginCount = f.LoginCount,
                    LoginLimit = f.LoginLimit
                }).ToList()
            }).ToList()
        };
    }

    /// <summary>
    /// The service's licence message as a model: a concurrency or trial duration below 0 means none,
    /// the trial duration is in seconds, an unset expiration date means none.
    /// </summary>
    public static LicenseModel ToDto(this LicenseMsg message)
    {
        // Accessibility is cast straight from the message's number, while LicenseType is parsed by
        // name with Enum.Parse, which throws for a name that LicenseModelType does not define. The
        // expiration arrives as a UTC Timestamp and is converted to local time. IsUpdating maps to
        // Updating when true and to Ready otherwise. Example: Concurrency -1 becomes null, and
        // TrialDuration 86400 becomes one day.
        return new LicenseModel
        {
            Id = message.Id,
            Type = message.Type,
            IsLocked = message.IsLocked,
            IsRehostable = message.IsRehostable,
            HostName = message.HostName,
            IpAddress = message.IpAddress,
            UpdateStatus = message.IsUpdating ? LicenseUpdateStatus.Updating : LicenseUpdateStatus.Ready,
            Products = message.Products.Select(x => new LicenseProductModel
            {
                Id = x.Id,
                Name = x.Name,
                IsCommuter = x.IsCommuter,
                MaxDetachDays = x.MaxDetachDays,
                ParentId = x.ParentId,
                ParentHostName = x.ParentHostName,
                SeatsFree = x.SeatsFree,
                IsLoggedIn = x.IsLoggedIn,
                Features = x.Features.Select(f => new LicenseFeatureModel
                {
                    Id = f.Id,
                    Name = f.Name,
                    ExpirationDate = f.ExpirationDate?.ToDateTime().ToLocalTime(),
                    Accessibility = (LicenseFeatureAccessibility)f.Accessibility,
                    LicenseType = System.Enum.Parse<LicenseModelType>(f.LicenseType),
                    Concurrency = f.Concurrency >= 0 ? f.Concurrency : null,
                    Detachable = f.Detachable,
                    DetachEnabled = f.DetachEnabled,
                    Usable = f.Usable,
                    TrialDuration = f.TrialDuration >= 0 ? TimeSpan.FromSeconds(f.TrialDuration) : null,
                    LoginCount = f.LoginCount,
                    LoginLimit = f.LoginLimit
                }).ToList()
            }).ToList()
        };
    }

    public static LicenseViewModel ToModel(this LicenseMsg message)
    {
        // Converts a message to a view model in one step by going through the model.
        return message.ToDto().ToViewModel();
    }

    /// <summary>
    /// The model as the service's licence message (the inverse of <see cref="ToDto(LicenseMsg)"/>).
    /// </summary>
    public static LicenseMsg ToApiObject(this LicenseModel model)
    {
        // Protobuf string fields reject null, so the null checks here turn a null into an empty
        // string.
        var message = new LicenseMsg
        {
            Id = model.Id ?? string.Empty,
            Type = model.Type ?? string.Empty,
            IsLocked = model.IsLocked,
            IsRehostable = model.IsRehostable,
            HostName = model.HostName ?? string.Empty,
            IpAddress = model.IpAddress ?? string.Empty,
            IsUpdating = model.UpdateStatus == LicenseUpdateStatus.Updating
        };
        // Repeated fields of a protobuf message are read-only properties, so products and features
        // are added with AddRange instead of being assigned.
        message.Products.AddRange(model.Products.Select(x =>
        {
            var product = new ProductMsg
            {
                Id = x.Id,
                Name = x.Name ?? string.Empty,
                IsCommuter = x.IsCommuter,
                MaxDetachDays = x.MaxDetachDays,
                ParentId = x.ParentId ?? string.Empty,
                ParentHostName = x.ParentHostName,
                SeatsFree = x.SeatsFree,
                IsLoggedIn = x.IsLoggedIn
            };
            // No concurrency or trial duration is sent as -1. The trial duration is sent as whole
            // seconds, truncated by the int cast, so 90.7 s becomes 90. Timestamp.FromDateTime
            // accepts only UTC times, hence ToUniversalTime. A missing login count or limit is
            // sent as 0, and the licence type is sent as its enum name.
            product.Features.AddRange(x.Features.Select(f => new FeatureMsg
            {
                Id = f.Id,
                Name = f.Name ?? string.Empty,
                ExpirationDate = f.ExpirationDate.HasValue ? Timestamp.FromDateTime(f.ExpirationDate.Value.ToUniversalTime()) : null,
                Accessibility = (uint)f.Accessibility,
                LicenseType = f.LicenseType.ToString(),
                Concurrency = f.Concurrency ?? -1,
                Detachable = f.Detachable,
                DetachEnabled = f.DetachEnabled,
                Usable = f.Usable,
                TrialDuration = f.TrialDuration.HasValue ? (int)f.TrialDuration.Value.TotalSeconds : -1,
                LoginCount = f.LoginCount ?? 0,
                LoginLimit = f.LoginLimit ?? 0
            }));
            return product;
        }));
        return message;
    }
}
