/*
 * Read side of the license cache. It exposes a DynamicData observable cache of license models
 * keyed by string, a stream of cache state changes, and the current state.
 */
using System;
using DynamicData;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.RealtimeCache
{
    public interface IRealTimeCache
    {
        IObservableCache<LicenseModel, string> Licenses { get; }
        IObservable<CacheState> CacheState { get; }
        CacheState CurrentCacheState { get; }
    }
}
