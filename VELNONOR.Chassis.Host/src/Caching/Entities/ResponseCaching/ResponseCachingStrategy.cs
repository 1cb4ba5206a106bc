namespace VELNONOR.Chassis.Host.Caching.Entities.ResponseCaching;

/// <summary>
/// The caching middleware that would read the strategy is not in the tree, so no strategy is named.
/// </summary>
public enum ResponseCachingStrategy
{
}
