/*
 * Registers AutoMapper conversions. License statuses and login states each become a
 * FeatureLoginResult through explicit switch tables, and a pair of license models becomes a
 * LicenseChange. The two enum maps use ConvertUsing, so the switch alone decides the result and no
 * member matching takes place.
 */
using System;
using AutoMapper;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Service.Library.Common;
using Velnonor.Licensing.Service.Library.ServerToApp;

namespace Velnonor.Licensing.Server.MapperProfiles
{
    public class ServiceProfile : Profile
    {
        /// <summary>
        /// AutoMapper applies these maps once this profile is added to its configuration. Each
        /// CreateMap links one source type to one destination type.
        /// </summary>
        public ServiceProfile()
        {
            // Maps a status to a login result; OutdatedLM is reported as None, and any status
            // not listed here becomes None.
            CreateMap<Velnonor.Licensing.Core.LicenseStatus,
                Velnonor.Licensing.Models.FeatureLoginResult>().ConvertUsing((value, _) => value switch
            {
                Velnonor.Licensing.Core.LicenseStatus.Valid => Velnonor.Licensing.Models.FeatureLoginResult.Success,
                Velnonor.Licensing.Core.LicenseStatus.InvalidExpired => Velnonor.Licensing.Models.FeatureLoginResult.Expired,
                Velnonor.Licensing.Core.LicenseStatus.InvalidNoLicense => Velnonor.Licensing.Models.FeatureLoginResult.NotFound,
                Velnonor.Licensing.Core.LicenseStatus.Invalid => Velnonor.Licensing.Models.FeatureLoginResult.None,
                Velnonor.Licensing.Core.LicenseStatus.InvalidNoAvailableLicenses => Velnonor.Licensing.Models.FeatureLoginResult.ConcurrencyFull,
                Velnonor.Licensing.Core.LicenseStatus.OutdatedLM => Velnonor.Licensing.Models.FeatureLoginResult.None,
                _ => Velnonor.Licensing.Models.FeatureLoginResult.None
            });

            // NotLoggedIn and PartiallyLoggedIn both count as not logged in; only LoggedIn yields
            // Success, and anything else is None.
            CreateMap<Velnonor.Licensing.Models.LoginState,
                Velnonor.Licensing.Models.FeatureLoginResult>().ConvertUsing((value, _) => value switch
            {
                Velnonor.Licensing.Models.LoginState.NotLoggedIn => Velnonor.Licensing.Models.FeatureLoginResult.None,
                Velnonor.Licensing.Models.LoginState.PartiallyLoggedIn => Velnonor.Licensing.Models.FeatureLoginResult.None,
                Velnonor.Licensing.Models.LoginState.LoggedIn => Velnonor.Licensing.Models.FeatureLoginResult.Success,
                _ => Velnonor.Licensing.Models.FeatureLoginResult.None
            });

            // The first tuple item becomes Previous and the second becomes Current, so callers
            // must pass the older model first. Other LicenseChange members fall back to
            // AutoMapper's default by-name mapping.
            CreateMap<Tuple<LicenseModel, LicenseModel>, LicenseChange>()
                .ForMember(m => m.Previous, x =>x.MapFrom(o => o.Item1))
                .ForMember(m => m.Current, x => x.MapFrom(o => o.Item2));
        }
    }
}
