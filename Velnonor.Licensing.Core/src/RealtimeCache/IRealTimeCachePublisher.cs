/*
 * Write side of the license cache. It resets the cache, loads an initial set, adds or updates
 * licenses, and removes licenses by their string ids.
 */
using System.Collections.Generic;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.RealtimeCache
{
    public interface IRealTimeCachePublisher
    {
        void Reset();
        void Initialize(IEnumerable<LicenseModel> licenses);
        void Remove(IEnumerable<string> licenseIds);
        void AddOrUpdate(IEnumerable<LicenseModel> licenses);
    }

    /// <summary>
    /// Lifecycle of the cache, moving from not initialized through initializing to initialized.
    /// </summary>
    public enum CacheState
    {
        NotInitialized,
        Initializing,
        Initialized
    }
}
