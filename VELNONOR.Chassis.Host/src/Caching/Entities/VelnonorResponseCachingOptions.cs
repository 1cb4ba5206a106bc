/*
 * Holds two settings: a CacheAuthorizedRequest flag, false by default, and a
 * ResponseCachingStrategy value.
 */
using VELNONOR.Chassis.Host.Caching.Entities.ResponseCaching;

namespace VELNONOR.Chassis.Host.Caching.Entities;

public class VelnonorResponseCachingOptions
{
    public bool CacheAuthorizedRequest { get; set; }

    public ResponseCachingStrategy ResponseCachingStrategy { get; set; }
}
