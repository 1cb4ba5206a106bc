/*
 * Registers AutoMapper conversions between the licensing server's domain models and the protobuf
 * message and enum types it exchanges over gRPC, all set up in the profile's constructor. Enum
 * pairs are translated by switch expressions that fall back to a default value instead of
 * throwing; the LoginState/LoginStateEnum pair is the exception and maps by numeric value in both
 * directions. Absent domain values are sent as sentinels such as -1, 0, "offline", an empty string
 * or an unset timestamp, and for features the reverse map turns some of them back into nulls.
 * Several message collections are skipped by convention mapping and filled in AfterMap hooks, and
 * several domain types are built through their constructors with ConstructUsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using AutoMapper.Extensions.EnumMapping;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Service.Library.Common;
using Velnonor.Licensing.Service.Library.Server;

namespace Velnonor.Licensing.Server.MapperProfiles
{
    /// <summary>
    /// GrpcProfile provides the mappings from model version 2 models to
    /// the protobuffer generated classes
    /// </summary>
    /// <remarks>
    /// Please note that if you are converting isntances of Google protobuffer
    /// Timestamp data type, you should use ToUniversalTime to convert from local time to
    /// UTC and ToLocalTime to go from UTC to local time
    /// </remarks>
    public class GrpcProfile : Profile
    {
        /// <summary>
        /// Conversions that cannot be matched fall back to a default, never an exception:
        /// FeatureLoginNone, LicenseTypeNone, UpdateError or LicenseStatusInvalid for statuses, and Simple for
        /// strategies.
        /// </summary>
        public GrpcProfile()
        {
            // Map an enum using a convert
            CreateMap<
                    FeatureLoginResult, 
                    FeatureLoginEnum>()
                .ConvertUsing((value, d) => value switch
            {
                FeatureLoginResult.None => FeatureLoginEnum.FeatureLoginNone,
                FeatureLoginResult.NotFound => FeatureLoginEnum.FeatureLoginNotfound,
                FeatureLoginResult.Expired => FeatureLoginEnum.FeatureLoginExpired,
                FeatureLoginResult.ConcurrencyFull => FeatureLoginEnum.FeatureLoginConcurrencyfull,
                FeatureLoginResult.Success => FeatureLoginEnum.FeatureLoginSuccess,
                FeatureLoginResult.TrialNotStarted => FeatureLoginEnum.FeatureLoginTrialnotstarted,
                _ => FeatureLoginEnum.FeatureLoginNone
            });


            // Each named LicenseType goes to its matching message value, for example Trial becomes
            // LicenseTypeTrial; any other value, such as an integer cast to the enum without a
            // name, falls back to LicenseTypeNone.
            CreateMap<
                LicenseType, 
                LicenseTypeEnum>()
                .ConvertUsing((value, d) => value switch
            {
                LicenseType.None => LicenseTypeEnum.LicenseTypeNone,
                LicenseType.Perpetual => LicenseTypeEnum.LicenseTypePerpetual,
                LicenseType.TimePeriod => LicenseTypeEnum.LicenseTypeTimeperiod,
                LicenseType.Trial => LicenseTypeEnum.LicenseTypeTrial,
                LicenseType.ExecutionCount => LicenseTypeEnum.LicenseTypeExecutioncount,
                LicenseType.ExpirationDate => LicenseTypeEnum.LicenseTypeExpirationdate,
                _ => LicenseTypeEnum.LicenseTypeNone
                
            });


            // OutdatedLM is the only member whose target name differs
            // (LicenseStatusOutdatedLicenseManager). None is mapped explicitly to
            // LicenseStatusNone, while an unlisted value falls back to LicenseStatusInvalid rather
            // than None.
            CreateMap<
                    LicenseStatus,
                    LicenseStatusEnum>()
                    .ConvertUsing((value, d)=> value switch
                    {

                        LicenseStatus.Valid => LicenseStatusEnum.LicenseStatusValid,
                        LicenseStatus.InvalidNoAvailableLicenses => LicenseStatusEnum.LicenseStatusInvalidNoAvailableLicenses,
                        LicenseStatus.InvalidExpired => LicenseStatusEnum.LicenseStatusInvalidExpired,
                        LicenseStatus.InvalidNoLicense => LicenseStatusEnum.LicenseStatusInvalidNoLicense,
                        LicenseStatus.Invalid => LicenseStatusEnum.LicenseStatusInvalid,
                        LicenseStatus.InvalidNotStarted => LicenseStatusEnum.LicenseStatusInvalidNotStarted,
                        LicenseStatus.OutdatedLM => LicenseStatusEnum.LicenseStatusOutdatedLicenseManager,
                        LicenseStatus.None => LicenseStatusEnum.LicenseStatusNone,
                        _ => LicenseStatusEnum.LicenseStatusInvalid
                    });


            // NotSupported and RemoteNotUpdatable become the container and remote "not supported"
            // results. Anything unlisted is reported as UpdateError, so a new domain status shows
            // up to callers as an error until it gets its own arm here.
            CreateMap<
                LicenseUpdateResultStatus,
                UpdateResultEnum>()
                .ConvertUsing((value, d) => value switch
                {
                    LicenseUpdateResultStatus.UpdateApplied => UpdateResultEnum.UpdateApplied,
                    LicenseUpdateResultStatus.Error => UpdateResultEnum.UpdateError,
                    LicenseUpdateResultStatus.NoUpdates => UpdateResultEnum.UpdateNoUpdates,
                    LicenseUpdateResultStatus.NotSupported => UpdateResultEnum.UpdateContainerNotSupported,
                    LicenseUpdateResultStatus.RemoteNotUpdatable => UpdateResultEnum.UpdateRemoteNotSupported,
                    _ => UpdateResultEnum.UpdateError
                });


            // This map runs the other way, from the protobuf enum to the domain enum. Only the
            // AllProduct value selects AllProduct; every other incoming value, named or not, is
            // treated as Simple.
            CreateMap<
                FeatureOccupationStrategyEnum,
                FeatureOccupationStrategy>()
                .ConvertUsing((value, d)=> value switch
                {
                    FeatureOccupationStrategyEnum.FeatureoccupationSimple => FeatureOccupationStrategy.Simple,
                    FeatureOccupationStrategyEnum.FeatureoccupationAllproduct => FeatureOccupationStrategy.AllProduct,
                    _ =>FeatureOccupationStrategy.Simple
                });

            // Only LoggedIn counts as Valid; every other login state becomes Invalid.
            CreateMap<
                LoginState,
                LicenseStatusEnum>()
                .ConvertUsing((value, d) => value switch
                {
                    LoginState.LoggedIn => LicenseStatusEnum.LicenseStatusValid,
                    _ => LicenseStatusEnum.LicenseStatusInvalid
                });
            // MapByValue pairs members by their underlying integer values, not their names, so the
            // two enums must keep the same numbers. ReverseMap registers the LoginStateEnum to
            // LoginState direction with the same rule.
            CreateMap<LoginState, LoginStateEnum>()
                .ConvertUsingEnumMapping(o => o.MapByValue()).ReverseMap();

            // ---------------------------------------------------------------------------------------
            // Product Login result-specific mappings
            // ---------------------------------------------------------------------------------------
            CreateMap<
                    LoginLicenseResult,
                    ProductLoginResult>()
                // We need to override expiration date as the underlying model generates a null 
                // so we need to override the null with a Min DateTime in UTC
                .ForMember(m => m.ExpirationDate, 
                           x =>
                           {
                               // The source value is ignored, so every ProductLoginResult carries
                               // this fixed minimum timestamp. ToUniversalTime gives the DateTime
                               // the Utc kind, which Timestamp.FromDateTime requires.
                               x.MapFrom(_ => Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(DateTime.MinValue.ToUniversalTime()));
                           })
                .ForMember(m => m.LoggedInFeatures, 
                           x =>
                           {
                               // Skipped by the convention mapper so that the AfterMap hook below
                               // can fill the destination's collection in place.
                               x.Ignore();
                           })
                .ForMember(m => m.LicenseType, 
                           x =>
                           {
                               // Always sends LicenseTypeNone; the source license type is not carried into
                               // this message.
                               x.MapFrom(_ => LicenseTypeEnum.LicenseTypeNone);
                           })
                .ForMember(m => m.LicenseStatus,
                           x =>
                           {
                               // The lambda receives the whole LoginLicenseResult source, so the
                               // status is read from its LoginStatus member rather than from a
                               // member with a matching name.
                               x.MapFrom((value, _) =>
                               {
                                   // Same rule as the LoginState to LicenseStatusEnum map above:
                                   // only LoggedIn counts as Valid, and every other state becomes
                                   // Invalid.
                                   return value.LoginStatus switch
                                   {
                                       LoginState.LoggedIn => LicenseStatusEnum.LicenseStatusValid,
                                       _ => LicenseStatusEnum.LicenseStatusInvalid
                                   };
                               });
                           })
                .ForMember(m => m.HostName,
                           x =>
                           {
                               // HostName, HostScope, HostKeyId and HostKeyType are not filled
                               // from the login result; they keep whatever value the newly created
                               // message starts with.
                               x.Ignore();
                           })
                .ForMember(m => m.HostScope, 
                           x =>
                           {
                               x.Ignore();
                           })
                .ForMember(m => m.HostKeyId, 
                           x =>
                           {
                               x.Ignore();
                           })
                .ForMember(m => m.HostKeyType,
                           x =>
                           {
                               x.Ignore();
                           })
                .AfterMap((o, d) =>
                          {
                              // A null source collection leaves the destination collection empty
                              // instead of failing the whole mapping.
                              if (o.LoggedInFeatures is not null)
                              {
                                  foreach (var pair in o.LoggedInFeatures)
                                  {
                                      // Each key/value pair is copied as it is. Entries are added
                                      // one by one because the destination collection is filled in
                                      // place, not replaced.
                                      d.LoggedInFeatures.Add(pair.Key, pair.Value);
                                  }
                              }
                          });

            // Nullable feature fields are flattened into plain message numbers with sentinels. The
            // reverse map below decodes -1 back to null for Concurrency and TrialDuration only.
            CreateMap<
                    LicenseFeatureModel,
                    FeatureMsg>()
                .ForMember(m => m.Concurrency,
                           x =>
                           {
                               // A null concurrency is sent as -1, which the reverse map reads
                               // back as null; a real 0 stays 0.
                               x.MapFrom(o => o.Concurrency ?? -1);
                           })
                .ForMember(m => m.TrialDuration,
                           x =>
                           {
                               // The duration is sent in whole seconds, and the int cast drops any
                               // fraction: 90 minutes becomes 5400, 1.9 seconds becomes 1. A null
                               // duration becomes -1.
                               x.MapFrom(o => o.TrialDuration.HasValue ? (int)o.TrialDuration.Value.TotalSeconds : -1);
                           })
                .ForMember(m => m.LoginCount,
                           x =>
                           {
                               // A null count is sent as 0, so on the way back it cannot be told
                               // apart from a real 0.
                               x.MapFrom(o => o.LoginCount ?? 0);
                           })
                .ForMember(m => m.LoginLimit, 
                           x =>
                           {
                               // Same as LoginCount: a null limit becomes 0 and does not come back
                               // as null.
                               x.MapFrom(o => o.LoginLimit ?? 0);
                           })
                .ForMember(m => m.Accessibility,
                           x =>
                           {
                               // The domain value is sent as its unsigned numeric value. The
                               // reverse map ignores it, so it does not survive a round trip.
                               x.MapFrom(o => (uint)o.Accessibility);
                           })
                .ForMember(m => m.ExpirationDate,
                          x =>
                          {
                              // Only when a date exists is it converted to UTC and wrapped in a
                              // Timestamp; otherwise the message field is set to null and stays
                              // unset.
                              x.MapFrom(o => o.ExpirationDate.HasValue ? Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(o.ExpirationDate.Value.ToUniversalTime()) : null);
                          });
            CreateMap<
                FeatureMsg,
                LicenseFeatureModel>()
                .ForMember(m => m.Concurrency,
                           x =>
                           {
                               // Any negative value, not only the -1 sentinel, becomes null; zero
                               // and positive values are kept.
                               x.MapFrom(o => o.Concurrency < 0 ? (int?)null : (int?)o.Concurrency);
                           })
                .ForMember(m => m.TrialDuration,
                           x =>
                           {
                               // Inverse of the seconds encoding: 5400 becomes a TimeSpan of
                               // 1:30:00, and any negative value becomes null.
                               x.MapFrom(o => o.TrialDuration < 0 ? (TimeSpan?)null : (TimeSpan?)TimeSpan.FromSeconds(o.TrialDuration));
                           })
                .ForMember(m => m.LoginCount,
                           x =>
                           {
                               // Negative counts are clamped to 0, so the domain model never
                               // receives a negative count.
                               x.MapFrom(o => o.LoginCount < 0 ? 0 : o.LoginCount);
                           })
                .ForMember(m => m.LoginLimit,
                           x =>
                           {
                               // Negative limits are clamped to 0, the same way as LoginCount.
                               x.MapFrom(o => o.LoginLimit < 0 ? 0 : o.LoginLimit);
                           })
                .ForMember(m => m.Accessibility,
                           x =>
                           {
                               // The message's numeric accessibility is not copied back, so the
                               // model keeps its own default for this member.
                               x.Ignore();
                           })
                .ForMember(m => m.ExpirationDate, x =>
                                                  {
                                                      // ToDateTime returns a UTC DateTime, and ToLocalTime
                                                      // turns it into server-local time, the reverse of
                                                      // the ToUniversalTime call in the forward map.
                                                      x.MapFrom(o => o.ExpirationDate.ToDateTime().ToLocalTime());
                                                  });

            // All other product members are copied by matching names.
            CreateMap<
                    LicenseProductModel,
                    ProductMsg>()
                .ForMember(m => m.ParentHostName,
                           x =>
                           {
                               // A null, empty or whitespace-only parent host name is sent as the
                               // literal "offline".
                               x.MapFrom(o => string.IsNullOrWhiteSpace(o.ParentHostName) ? "offline" : o.ParentHostName);
                           });
            // Convention-only reverse map. A host name sent as "offline" comes back as that
            // string, not as an empty value.
            CreateMap<
                ProductMsg,
                LicenseProductModel>();


            // Both directions between the license model and message are convention maps with a few
            // members overridden.
            CreateMap<
                    LicenseModel,
                    LicenseMsg>()
                .ForMember(m => m.IpAddress,
                           x =>
                           {
                               // A null IP address becomes an empty string, because generated
                               // protobuf string setters do not accept null.
                               x.MapFrom(o => o.IpAddress ?? string.Empty);
                           })
                .ForMember(m => m.IsUpdating, 
                           x =>
                           {
                               // The message's updating flag is not taken from the model and keeps
                               // the message's initial value.
                               x.Ignore();
                           });

            
            // Reverse license map, message to model.
            CreateMap<
                    LicenseMsg,
                    LicenseModel>()
                .ForMember(m => m.VendorId, 
                    x =>
                    {
                        // VendorId and UpdateStatus are not carried by this direction; the model
                        // keeps the values its construction gives them.
                        x.Ignore();
                    })
                .ForMember(m => m.UpdateStatus, 
                           x =>
                           {
                               x.Ignore();
                           });

            // ---------------------------------------------------------------------------------------
            // Server Arguments conversions
            // ---------------------------------------------------------------------------------------
            CreateMap<
                ApplicationArgumentsRequest,
                ApplicationArguments>()
                .ConstructUsing(o => new ApplicationArguments(o.ApplicationName, o.ApplicationVersion, o.ApplicationCode))
                // The request carries no trial; the model's trial members keep their defaults.
                .ForMember(m => m.TrialLength, x => x.Ignore())
                .ForMember(m => m.TrialFeature, x => x.Ignore())
                .ForMember(m => m.TrialRange, x => x.Ignore());

            // The feature is built through its constructor from the request's MinId and MaxId.
            CreateMap<LicenseFeatureRequest, LicenseFeature>()
                .ConstructUsing(o => new LicenseFeature(o.MinId, o.MaxId));

            // The request's vendor code is cast to VendorCodeType by numeric value, without any
            // range check. Members not handled by the constructor are then mapped by name after
            // construction.
            CreateMap<
                    ServerArgumentsRequest,
                    ServerArguments>()
                .ConstructUsing(o => new ServerArguments((VendorCodeType)o.VendorCodeType));

            // Checked against the request's members: the model's other options keep their defaults.
            CreateMap<
                LicenseOptionsRequest,
                LicenseOptions>(MemberList.Source);
                
            // Features are converted inline to LicenseFeature from each entry's MinId and MaxId
            // instead of through the mapper. The third constructor argument is always false.
            CreateMap<
                    LicenseProductMessage,
                    LicenseProduct>()
                .ConstructUsing(o => new LicenseProduct(o.Id, o.Name, false,
                                                        o.Features.Select(f => new LicenseFeature(f.MinId, f.MaxId)).ToList()));

            // ---------------------------------------------------------------------------------------
            // Login Result conversions
            // ---------------------------------------------------------------------------------------
            CreateMap<LoggedInResult, LoggedInResultMsg>()
                .ForMember(m => m.LoggedInFeatureIds, 
                           x =>
                           {
                               // Both ID lists are skipped by convention mapping and filled in the
                               // AfterMap hook, where the domain's feature objects are reduced to
                               // their IDs.
                               x.Ignore();
                           })
                .ForMember(m => m.NotLoggedInFeatureIds, 
                           x =>
                           {
                               x.Ignore();
                           })
                .AfterMap((o, d) =>
                          {
                              if (o.LoggedInFeatures is not null)
                              {
                                  // Only each feature's Id is sent. A null source list leaves the
                                  // matching ID list empty.
                                  d.LoggedInFeatureIds.AddRange(o.LoggedInFeatures.Select(x => x.Id));
                              }

                              // Handled separately from the logged-in list, so one list can be
                              // null while the other is still copied.
                              if (o.NotLoggedInFeatures is not null)
                              {
                                  d.NotLoggedInFeatureIds.AddRange(o.NotLoggedInFeatures.Select(x => x.Id));
                              }
                          });
                
                
            // Reverse of the login result map: the result is constructed from the two ID lists,
            // and each ID is wrapped in a LicenseFeature built from that ID alone.
            CreateMap<LoggedInResultMsg, LoggedInResult>()
                .ForMember(m => m.LoggedInFeatures, 
                            x =>
                            {
                                x.Ignore();
                            })
                .ForMember(m => m.NotLoggedInFeatures, 
                    x =>
                    {
                        // Both feature collections are ignored so that the mapper does not
                        // overwrite what the constructor has already set.
                        x.Ignore();
                    })
                .ConstructUsing(o => new LoggedInResult(o.LoggedInFeatureIds.Select(x => new LicenseFeature(x)), 
                                                        o.NotLoggedInFeatureIds.Select(x => new LicenseFeature(x))));

            // Forward map by matching member names only.
            CreateMap<SimpleLicenseProduct, SimpleLicenseProductMsg>();
            // Built through the constructor from LicenseId and LicenseProductId, and then the
            // remaining members are mapped by matching names.
            CreateMap<SimpleLicenseProductMsg, SimpleLicenseProduct>()
                .ConstructUsing((o, d) => new SimpleLicenseProduct(o.LicenseId, o.LicenseProductId));
        }
    }
}
