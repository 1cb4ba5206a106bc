/*
 * Marker type for the entries IResponseCache stores; it declares no members.
 */
namespace VELNONOR.Chassis.Host.Caching.Interfaces;

public interface IResponseCacheEntry
{
}
