/*
 * Converts messages and enum values from the licensing server into core and UI model types through
 * extension methods, all named Convert and chosen by the type of the source value. A licence
 * converts its products and each product its features by calling these same overloads, so one call
 * on a licence message builds the whole tree. Enum mappings are explicit switches with a fallback
 * for unrecognised values, except feature accessibility, which is cast by its numeric value. The
 * class holds no state, so the methods can be called in any order.
 */
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Service.Library.Common;
using Velnonor.Licensing.Service.Library.ServerToApp;
using Velnonor.Licensing.UI.ViewModels;
using System;
using System.Linq;
using LicenseFeatureAccessibility = Velnonor.Licensing.Core.Infrastructure.LicenseFeatureAccessibility;
using MessageType = Velnonor.Licensing.UI.ViewModels.MessageType;
using ProgressMessageType = Velnonor.Licensing.Core.Infrastructure.ProgressMessageType;
using ProgressState = Velnonor.Licensing.Core.Infrastructure.ProgressState;

namespace Velnonor.Licensing.BackgroundApp.Converters
{
    /// <summary>
    /// Extension methods translating gRPC server messages and enums into core and UI models.
    /// </summary>
    internal static class ModelConverter
    {
        /// <summary>
        /// Percentage and message text are copied unchanged, and only the message type goes through
        /// the switch.
        /// </summary>
        internal static ProgressState Convert(this Service.Library.ServerToApp.ProgressState apiObject)
        {
            var type = ProgressMessageType.None;
            // An unknown message type keeps the initial None instead of failing.
            switch (apiObject.MessageType)
            {
                case Service.Library.ServerToApp.ProgressMessageType.ProgressTypeNone:
                    type = ProgressMessageType.None;
                    break;
                case Service.Library.ServerToApp.ProgressMessageType.ProgressTypeInfo:
                    type = ProgressMessageType.Info;
                    break;
                case Service.Library.ServerToApp.ProgressMessageType.ProgressTypeError:
                    type = ProgressMessageType.Error;
                    break;
            }
            // The last argument is always false for states coming from the server.
            return new ProgressState(apiObject.Percentage, apiObject.Message, type, false);
        }

        /// <summary>
        /// The server enum and the UI enum use different names for the same kinds, for example
        /// MessageInfo becomes Information.
        /// </summary>
        internal static MessageType Convert(this Service.Library.ServerToApp.MessageType apiObject)
        {
            switch (apiObject)
            {
                case Service.Library.ServerToApp.MessageType.MessageError:
                    return UI.ViewModels.MessageType.Error;
                case Service.Library.ServerToApp.MessageType.MessageQuestion:
                    return UI.ViewModels.MessageType.Question;
                case Service.Library.ServerToApp.MessageType.MessageInfo:
                    return UI.ViewModels.MessageType.Information;
                case Service.Library.ServerToApp.MessageType.MessageWarning:
                    return UI.ViewModels.MessageType.Warning;
                // Unknown server message types fall back to Information; only these four values
                // are mapped.
                default:
                    return UI.ViewModels.MessageType.Information;
            }
        }

        /// <summary>
        /// Products is assigned a Select query, which is deferred, so the products and their
        /// features are converted again each time Products is enumerated, giving new model objects
        /// on every pass. Any error in a nested conversion surfaces at that point, not when this
        /// method returns.
        /// </summary>
        internal static LicenseModel Convert(this LicenseMsg apiObject)
        {
            return new LicenseModel
            {
                Id = apiObject.Id,
                Type = apiObject.Type,
                IsLocked = apiObject.IsLocked,
                IsRehostable = apiObject.IsRehostable,
                HostName = apiObject.HostName,
                Products = apiObject.Products.Select(x => Convert(x))
            };
        }

        /// <summary>
        /// Features is also a deferred Select, so features are converted only when they are
        /// enumerated, as with products on the licence.
        /// </summary>
        internal static LicenseProductModel Convert(this ProductMsg apiObject)
        {
            return new LicenseProductModel
            {
                Id = apiObject.Id,
                Name = apiObject.Name,
                IsCommuter = apiObject.IsCommuter,
                MaxDetachDays = apiObject.MaxDetachDays,
                ParentId = apiObject.ParentId,
                ParentHostName = apiObject.ParentHostName,
                Features = apiObject.Features.Select(x => Convert(x)),
                SeatsFree = apiObject.SeatsFree
            };
        }

        /// <summary>
        /// A negative Concurrency or TrialDuration means no value and becomes null. For example, a
        /// Concurrency of -1 gives null and 0 gives 0. A TrialDuration of 86400 gives one day, and
        /// 0 gives a zero-length span rather than null. An absent expiration stays null.
        /// </summary>
        internal static LicenseFeatureModel Convert(this FeatureMsg apiObject)
        {
            // Accessibility is cast through int, so the server and core enums must keep the same
            // numeric values. An unmatched number becomes an unnamed enum value instead of an
            // error. LicenseType is parsed with Enum.Parse, which throws when the string does not
            // exactly name a LicenseModelType member, empty strings included. That exception is
            // raised while the owning product's features are enumerated.
            return new LicenseFeatureModel
            {
                Id = apiObject.Id,
                Name = apiObject.Name,
                Concurrency = (apiObject.Concurrency >= 0) ? apiObject.Concurrency : null,
                ExpirationDate = apiObject.ExpirationDate?.ToDateTime(),
                Accessibility = (LicenseFeatureAccessibility)(int)apiObject.Accessibility,
                LicenseType = Enum.Parse<LicenseModelType>(apiObject.LicenseType),
                Detachable = apiObject.Detachable,
                DetachEnabled = apiObject.DetachEnabled,
                Usable = apiObject.Usable,
                TrialDuration = (apiObject.TrialDuration >= 0) ? TimeSpan.FromSeconds(apiObject.TrialDuration) : null,
            };
        }

        /// <summary>
        /// Arguments are passed by position, so their order must follow the SimpleLicenseProduct
        /// constructor's parameter order.
        /// </summary>
        internal static SimpleLicenseProduct Convert(this SimpleLicenseProductMsg apiObject)
        {
            return new SimpleLicenseProduct(apiObject.LicenseId, apiObject.LicenseType, apiObject.LicenseProductId, apiObject.LicenseProductName,
                apiObject.IsNetwork, apiObject.SeatsFree, apiObject.IsExpired, apiObject.IsInUse);
        }

        /// <summary>
        /// Two results are renamed in the mapping: a container that cannot be updated becomes
        /// NotSupported, and a remote one becomes RemoteNotUpdatable.
        /// </summary>
        internal static LicenseUpdateResultStatus Convert(this Service.Library.Common.UpdateResultEnum item)
        {
            switch (item)
            {
                case Service.Library.Common.UpdateResultEnum.UpdateApplied:
                    return Core.Infrastructure.LicenseUpdateResultStatus.UpdateApplied;
                case Service.Library.Common.UpdateResultEnum.UpdateContainerNotSupported:
                    return Core.Infrastructure.LicenseUpdateResultStatus.NotSupported;
                case Service.Library.Common.UpdateResultEnum.UpdateError:
                    return Core.Infrastructure.LicenseUpdateResultStatus.Error;
                case Service.Library.Common.UpdateResultEnum.UpdateRemoteNotSupported:
                    return Core.Infrastructure.LicenseUpdateResultStatus.RemoteNotUpdatable;
                case Service.Library.Common.UpdateResultEnum.UpdateNoUpdates:
                    return Core.Infrastructure.LicenseUpdateResultStatus.NoUpdates;
                default:
                    // Unknown update results are reported as failed.
                    return Core.Infrastructure.LicenseUpdateResultStatus.Error;
            }
        }

        /// <summary>
        /// Only three server statuses are mapped, and each has a direct core equivalent.
        /// </summary>
        internal static Core.Infrastructure.LicenseUpdateStatus Convert(this LicenseUpdateStatusEnum item)
        {
            switch (item)
            {
                case LicenseUpdateStatusEnum.LicenseStatusReady:
                    return Core.Infrastructure.LicenseUpdateStatus.Ready;
                case LicenseUpdateStatusEnum.LicenseStatusUpdateQueued:
                    return Core.Infrastructure.LicenseUpdateStatus.Queued;
                case LicenseUpdateStatusEnum.LicenseStatusUpdating:
                    return Core.Infrastructure.LicenseUpdateStatus.Updating;
                default:
                    // Unknown update statuses are reported as ready.
                    return Core.Infrastructure.LicenseUpdateStatus.Ready;
            }
        }
    }
}
