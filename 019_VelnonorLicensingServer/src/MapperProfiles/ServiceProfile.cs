using System;
using AutoMapper;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Service.Library.Common;
using Velnonor.Licensing.Service.Library.ServerToApp;

namespace Velnonor.Licensing.Server.MapperProfiles
{
    public class ServiceProfile : Profile
    {
        public ServiceProfile()
        {
            // Maps a status to a login result; NoBuildVer is reported as NoLogin, and any status
            // not listed here becomes Unknown.
            CreateMap<Velnonor.Licensing.Sentinel.Model.LicenseStatus,
                Velnonor.Licensing.Models.FeatureLoginResult>().ConvertUsing((value, _) => value switch
            {
                Velnonor.Licensing.Sentinel.Model.LicenseStatus.Ok => Velnonor.Licensing.Models.FeatureLoginResult.Ok,
                Velnonor.Licensing.Sentinel.Model.LicenseStatus.TimeError => Velnonor.Licensing.Models.FeatureLoginResult.TimeError,
                Velnonor.Licensing.Sentinel.Model.LicenseStatus.NoKeyFound => Velnonor.Licensing.Models.FeatureLoginResult.NoKeyFound,
                Velnonor.Licensing.Sentinel.Model.LicenseStatus.NoLogin => Velnonor.Licensing.Models.FeatureLoginResult.NoLogin,
                Velnonor.Licensing.Sentinel.Model.LicenseStatus.TemporaryBlocked => Velnonor.Licensing.Models.FeatureLoginResult.TemporaryBlocked,
                Velnonor.Licensing.Sentinel.Model.LicenseStatus.NoBuildVer => Velnonor.Licensing.Models.FeatureLoginResult.NoLogin,
                _ => Velnonor.Licensing.Models.FeatureLoginResult.Unknown
            });

            // Started and Paused both count as not logged in; only Finished yields Ok, and
            // anything else is Unknown.
            CreateMap<Velnonor.Licensing.Models.LoginState,
                Velnonor.Licensing.Models.FeatureLoginResult>().ConvertUsing((value, _) => value switch
            {
                Velnonor.Licensing.Models.LoginState.Started => Velnonor.Licensing.Models.FeatureLoginResult.NoLogin,
                Velnonor.Licensing.Models.LoginState.Paused => Velnonor.Licensing.Models.FeatureLoginResult.NoLogin,
                Velnonor.Licensing.Models.LoginState.Finished => Velnonor.Licensing.Models.FeatureLoginResult.Ok,
                _ => Velnonor.Licensing.Models.FeatureLoginResult.Unknown
            });

            // Item1 of the pair becomes Previous and Item2 becomes Current, so callers must build
            // the tuple in that order.
            CreateMap<Tuple<LicenseModel, LicenseModel>, LicenseChange>()
                .ForMember(m => m.Previous, x =>x.MapFrom(o => o.Item1))
                .ForMember(m => m.Current, x => x.MapFrom(o => o.Item2));
        }
    }
}
