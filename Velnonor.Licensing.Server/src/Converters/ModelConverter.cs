/*
 * Translates between the server's core licensing models and the service library's message types in
 * both directions, with one Convert extension overload per pair that the compiler picks from the
 * source type. Nested shapes convert by chaining: a license converts its products, and each
 * product converts its features, through the matching overloads inside Select calls. Enum
 * translations are switch tables whose fallback cases return a default member, and some of them
 * also write an error through the shared Logger instance. Dates become protobuf Timestamps, and an
 * absent optional number or duration travels as -1 and comes back as null when it is negative.
 */
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Service.Library;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.Service.Library.Common;
using Velnonor.Licensing.Service.Library.Server;
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf.WellKnownTypes;
using Velnonor.Licensing.Core.ApiModels;
using Velnonor.Licensing.Core.Infrastructure;
using LicenseMsg = Velnonor.Licensing.Service.Library.Common.LicenseMsg;
using Velnonor.Logging;
using FeatureMsg = Velnonor.Licensing.Service.Library.Common.FeatureMsg;

namespace Velnonor.Licensing.Server.Converters
{
    internal static class ModelConverter
    {
        /// <summary>
        /// Maps a core feature login result to its message enum by name; _Inconclusive is reported
        /// as Normal without logging, while any unlisted value logs an error and also falls back to
        /// Normal.
        /// </summary>
        internal static FeatureLoginEnum Convert(this FeatureLoginResult featureLogin)
        {
            switch (featureLogin)
            {
                case FeatureLoginResult.Normal:
                    return FeatureLoginEnum.Normal;
                case FeatureLoginResult.Trial:
                    return FeatureLoginEnum.Trial;
                case FeatureLoginResult.TrialAfterPostpone:
                    return FeatureLoginEnum.TrialAfterPostpone;
                case FeatureLoginResult.Detached:
                    return FeatureLoginEnum.Detached;
                case FeatureLoginResult.Borrowed:
                    return FeatureLoginEnum.Borrowed;
                case FeatureLoginResult._Inconclusive:
                    return FeatureLoginEnum.Normal;
                default:
                    Logger.Instance.WriteError("FeatureLoginTypeEnum mapping not found");
                    return FeatureLoginEnum.Normal;
            }
        }

        /// <summary>
        /// ExpirationDate is shifted to UTC with ToUniversalTime first, because ToTimestamp accepts
        /// only UTC values; an Unspecified kind is treated as local time during that shift.
        /// </summary>
        internal static GetWarrantyPlanStatusReply Convert(this WarrantyPlanResult warrantyPlanResultReply)
        {
            return new GetWarrantyPlanStatusReply()
            {
                Exists = warrantyPlanResultReply.Exists,
                ExpirationDate = warrantyPlanResultReply.ExpirationDate.ToUniversalTime().ToTimestamp(),
                Message = warrantyPlanResultReply.Message,
                ResultStatus = warrantyPlanResultReply.ResultStatus,
                SystemMessage = warrantyPlanResultReply.SystemMessage
            };
        }
        /// <summary>
        /// Maps core license types to the message enum name for name; an unmatched value is logged
        /// as an error and sent as Floating.
        /// </summary>
        internal static LicenseTypeEnum Convert(this Core.LicenseType licenseType)
        {
            switch (licenseType)
            {
                case Core.LicenseType.Floating:
                    return LicenseTypeEnum.Floating;
                case Core.LicenseType.Trial:
                    return LicenseTypeEnum.Trial;
                case Core.LicenseType.Temporary:
                    return LicenseTypeEnum.Temporary;
                case Core.LicenseType.Rehost:
                    return LicenseTypeEnum.Rehost;
                case Core.LicenseType.Commuter:
                    return LicenseTypeEnum.Commuter;
                case Core.LicenseType.Client:
                    return LicenseTypeEnum.Client;
                default:
                    Logger.Instance.WriteError("LicenseTypeEnum mapping not found");
                    return LicenseTypeEnum.Floating;
            }
        }
        /// <summary>
        /// Follows the same pattern for license status, with a logged fallback to Unknown.
        /// </summary>
        internal static LicenseStatusEnum Convert(this LicenseStatus licenseStatus)
        {
            switch (licenseStatus)
            {
                case LicenseStatus.Valid:
                    return LicenseStatusEnum.Valid;
                case LicenseStatus.Lost:
                    return LicenseStatusEnum.Lost;
                case LicenseStatus.Damaged:
                    return LicenseStatusEnum.Damaged;
                case LicenseStatus.Unknown:
                    return LicenseStatusEnum.Unknown;
                case LicenseStatus.Expired:
                    return LicenseStatusEnum.Expired;
                case LicenseStatus.HeartBeatExpired:
                    return LicenseStatusEnum.HeartBeatExpired;
                case LicenseStatus.NoDongle:
                    return LicenseStatusEnum.NoDongle;
                case LicenseStatus.NotExists:
                    return LicenseStatusEnum.NotExists;
                default:
                    Logger.Instance.WriteError("LicenseStatusEnum mapping not found");
                    return LicenseStatusEnum.Unknown;
            }
        }

        /// <summary>
        /// Builds the product login reply, reusing the license type and status overloads for its
        /// two enum fields and normalising ExpirationDate to UTC before stamping it.
        /// </summary>
        internal static ProductLoginResult Convert(this LoginLicenseResult loginLicenseResult)
        {
            var login= new ProductLoginResult
            {
                Success = loginLicenseResult.Success,
                HostName = loginLicenseResult.HostName,
                HostScope = loginLicenseResult.HostScope,
                HostKeyId = loginLicenseResult.HostKeyId,
                HostKeyType = loginLicenseResult.HostKeyType,
                LoggedInProductId = loginLicenseResult.LoggedInProductId,
                LoggedInProductEmsId = loginLicenseResult.LoggedInProductEmsId,
                LicenseType = loginLicenseResult.LicenseType.Convert(),
                ExpirationDate = loginLicenseResult.ExpirationDate.ToUniversalTime().ToTimestamp(),
                LicenseStatus = loginLicenseResult.LicenseStatus.Convert()
            };
            // The reply's feature map is filled in place with Add, one entry per feature id and
            // its flag.
            foreach (KeyValuePair<int, bool> kv in loginLicenseResult.LoggedInFeatures)
            {
                login.LoggedInFeatures.Add(kv.Key, kv.Value);
            }

            return login;
        }

        internal static ProductItem Convert(this ProductModel model)
        {
            var productItem = new ProductItem()
            {
                ProductName = model.ProductName,
                Id = model.Id,
                HostName = model.HostName,
                HostKey = model.HostKey,
                Scope = model.Scope,
                LicenseType = model.LicenseType,
                DaysLeftText = model.DaysLeftText,
                DaysLeft = model.DaysLeft,
                ExpirationDate = Timestamp.FromDateTime(model.ExpirationDate),
                LoggedIn = model.LoggedIn,
                ToolTip = model.ToolTip,
            };
            return productItem;
        }

        internal static LicenseMsg Convert(this LicenseModel model)
        {
            LicenseMsg licenseMsg = new LicenseMsg()
            {
                Id = model.Id,
                Type = model.Type,
                IsLocked = model.IsLocked,
                IsRehostable = model.IsRehostable,
                HostName = model.HostName
            };
            // AddRange walks the projection at once, so each product is converted here, and each
            // product in turn converts its own features.
            licenseMsg.Products.AddRange(model.Products.Select(x => x.Convert()));
            return licenseMsg;
        }

        internal static ProductMsg Convert(this LicenseProductModel model)
        {
            var productMsg = new ProductMsg
            {
                Id = model.Id,
                Name = model.Name,
                IsCommuter = model.IsCommuter,
                MaxDetachDays = model.MaxDetachDays,
                ParentId = model.ParentId,
                ParentHostName = model.ParentHostName ?? "offline",
                SeatsFree = model.SeatsFree
        };

            productMsg.Features.AddRange(model.Features.Select(x => x.Convert()));

            return productMsg;
        }
        internal static Service.Library.Common.FeatureMsg Convert(this LicenseFeatureModel model)
        {
            FeatureMsg featMsg = new FeatureMsg
            {
                Id = model.Id,
                Name = model.Name,
                Concurrency = model.Concurrency ?? -1,
                Accessibility = (uint)model.Accessibility,
                LicenseType = model.LicenseType.ToString(),
                Detachable = model.Detachable,
                DetachEnabled = model.DetachEnabled,
                Usable = model.Usable,
                TrialDuration = model.TrialDuration == null ? -1 : (int) model.TrialDuration.Value.TotalSeconds
            };

            // The field stays unset when there is no date, and the reverse overload turns an unset
            // field back into null; a date that is present must have Kind Utc for FromDateTime.
            if (model.ExpirationDate != null)
                featMsg.ExpirationDate = Timestamp.FromDateTime(model.ExpirationDate.Value);

            return featMsg;
        }

        /// <summary>
        /// Any status outside the four listed values becomes Unknown, and no error is logged.
        /// </summary>
        internal static UpdateResultEnum Convert(this LicenseUpdateResultStatus model)
        {
            switch (model)
            {
                case LicenseUpdateResultStatus.UpdateSuccessful:
                    return UpdateResultEnum.UpdateSuccessful;
                case LicenseUpdateResultStatus.Error:
                    return UpdateResultEnum.Error;
                case LicenseUpdateResultStatus.UpdateAckNeeded:
                    return UpdateResultEnum.UpdateAckNeeded;
                case LicenseUpdateResultStatus.ManualUpdateRequired:
                    return UpdateResultEnum.ManualUpdateRequired;
                default:
                    return UpdateResultEnum.Unknown;
            }
        }
        /// <summary>
        /// Builds the core arguments from the request's constructor fields, then sets TrialRange
        /// through whichever Convert overload matches its type.
        /// </summary>
        internal static ApplicationArguments Convert(this ApplicationArgumentsRequest applicationArguments)
        {
            return new ApplicationArguments(applicationArguments.ApplicationName, applicationArguments.ApplicationVersion, applicationArguments.TrialLength, applicationArguments.TrialFeature, applicationArguments.ApplicationCode)
            {
                TrialRange = applicationArguments.TrialRange.Convert()
            };
        }
        /// <summary>
        /// A single feature request becomes a range bounded by MinId and MaxId.
        /// </summary>
        internal static LicenseFeature Convert(this LicenseFeatureRequest licenseFeature)
        {
            return new LicenseFeature(licenseFeature.MinId, licenseFeature.MaxId);
        }
        internal static ServerArguments Convert(this ServerArgumentsRequest serverArguments)
        {
            return new ServerArguments(serverArguments.VendorCodeType);
        }
        /// <summary>
        /// Copies the option flags; the occupation strategy goes through its own enum overload,
        /// which falls back to first-free.
        /// </summary>
        internal static LicenseOptions Convert(this LicenseOptionsRequest licenseOptions)
        {
            return new LicenseOptions()
            {
                CanChangeLicenseSettings = licenseOptions.CanChangeLicenseSettings,
                CanReleaseOccupiedLicenses = licenseOptions.CanReleaseOccupiedLicenses,
                CanStartTrial = licenseOptions.CanStartTrial,
                FeatureOccupationStrategy = licenseOptions.FeatureOccupationStrategy.Convert(),
                IsUpdateAllOptionVisible = licenseOptions.IsUpdateAllOptionVisible
            };
        }
        internal static IEnumerable<LicenseProduct> Convert(this IEnumerable<LicenseProductMessage> productList)
        {
            // Returns a lazy projection, so each product message is converted only when the result
            // is enumerated, and again on every enumeration.
            return productList.Select(x => x.Convert());
        }
        internal static LicenseProduct Convert(this LicenseProductMessage productMsg)
        {
            List<LicenseFeature> features = new List<LicenseFeature>();
            foreach (var item in productMsg.Features)
            {
                // Each feature's Id takes the first constructor slot, the one the single-request
                // overload fills from MinId, and MaxId supplies the upper bound.
                features.Add(new LicenseFeature(item.Id, item.MaxId));
            }
            var product = new LicenseProduct(productMsg.Id, productMsg.Name, productMsg.IsLocked, features);
            return product;
        }
        internal static IEnumerable<LicenseFeature> Convert(this IEnumerable<LicenseFeatureRequest> featuresMsg)
        {
            // Unlike the product-list overload, this one converts eagerly into a list, so the
            // result reflects the input as it was at call time.
            List<LicenseFeature> features = new List<LicenseFeature>();
            foreach (var item in featuresMsg)
            {
                features.Add(new LicenseFeature(item.Id, item.MaxId));
            }

            return features;
        }
        internal static FeatureOccupationStrategy Convert(this FeatureOccupationStrategyEnum licenseOptions)
        {
            switch (licenseOptions)
            {
                case FeatureOccupationStrategyEnum.FirstFreeFeatureIdInRange:
                    return FeatureOccupationStrategy.FirstFreeInRange;
                case FeatureOccupationStrategyEnum.SearchHighestFeatureIdInRange:
                    return FeatureOccupationStrategy.SearchHighestInRange;
                default:
                    // An unrecognised strategy value falls back to FirstFreeInRange, the same
                    // result as the first case.
                    return FeatureOccupationStrategy.FirstFreeInRange;
            }
        }

        internal static LicenseModel Convert(this LicenseMsg item)
        {
            return new LicenseModel()
            {
                Id = item.Id,
                Type = item.Type,
                IsRehostable = item.IsRehostable,
                IsLocked = item.IsLocked,
                Products = item.Products.Select(x => x.Convert())
            };
        }
        internal static LicenseProductModel Convert(this ProductMsg item)
        {
            return new LicenseProductModel()
            {
                Id = item.Id,
                Name = item.Name,
                IsCommuter = item.IsCommuter,
                MaxDetachDays = item.MaxDetachDays,
                ParentId = item.ParentId,
                ParentHostName = item.ParentHostName,
                Features = item.Features.Select(x => x.Convert())
            };
        }
        internal static LoggedInResultMsg Convert(this LoggedInResult loginResult)
        {
            LoggedInResultMsg loggedInResult = new LoggedInResultMsg();
            // Copies both feature-id lists into the message's repeated fields, then maps the state
            // through the enum overload.
            loggedInResult.LoggedInFeatureIds.AddRange(loginResult.LoggedInFeatureIds);
            loggedInResult.NotLoggedInFeatureIds.AddRange(loginResult.NotLoggedInFeatureIds);
            loggedInResult.State = loginResult.State.Convert();
            return loggedInResult;
        }
        internal static LoggedInResult Convert(this LoggedInResultMsg loginResult)
        {
            // The message's id lists are handed straight to the LoggedInResult constructor, along
            // with the converted state.
            return new LoggedInResult(loginResult.State.Convert(), loginResult.LoggedInFeatureIds, loginResult.NotLoggedInFeatureIds);
        }

        /// <summary>
        /// The two state tables mirror each other, and an unlisted value in either direction is
        /// treated as Success.
        /// </summary>
        internal static LoginState Convert(this LoginStateEnum state)
        {
            switch (state)
            {
                case LoginStateEnum.Inconclusive:
                    return LoginState.Inconclusive;
                case LoginStateEnum.Offline:
                    return LoginState.Offline;
                case LoginStateEnum.Success:
                    return LoginState.Success;
                default:
                    return LoginState.Success;
            }
        }
        internal static LoginStateEnum Convert(this LoginState state)
        {
            switch (state)
            {
                case LoginState.Inconclusive:
                    return LoginStateEnum.Inconclusive;
                case LoginState.Offline:
                    return LoginStateEnum.Offline;
                case LoginState.Success:
                    return LoginStateEnum.Success;
                default:
                    return LoginStateEnum.Success;
            }
        }
        /// <summary>
        /// Reverses the feature conversion: negative Concurrency and TrialDuration become null, an
        /// unset ExpirationDate stays null through ?., and Accessibility is cast straight from the
        /// number, so a value with no named member passes through unchecked. Enum.Parse is
        /// case-sensitive and throws ArgumentException when the name matches no LicenseModelType
        /// member.
        /// </summary>
        internal static LicenseFeatureModel Convert(this FeatureMsg item)
        {
            return new LicenseFeatureModel
            {
                Id = item.Id,
                Name = item.Name,
                Concurrency = item.Concurrency >= 0 ? item.Concurrency : (int?)null,
                ExpirationDate = item.ExpirationDate?.ToDateTime(),
                Accessibility = (LicenseFeatureAccessibility)item.Accessibility,
                LicenseType = (LicenseModelType)Enum.Parse(typeof(LicenseModelType), item.LicenseType),
                Detachable = item.Detachable,
                DetachEnabled = item.DetachEnabled,
                Usable = item.Usable,
                TrialDuration = item.TrialDuration >= 0 ? TimeSpan.FromSeconds(item.TrialDuration) : (TimeSpan?)null
            };
        }
    }
}
