/*
 * In-memory store of licenses keyed by Id that publishes both content changes and a lifecycle
 * state. Initialize or Reset move the state, AddOrUpdate and Remove change contents only, and
 * subscribers observe Licenses and CacheState.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using DynamicData;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.RealtimeCache
{
    public class RealTimeCache : IRealTimeCache, IRealTimeCachePublisher, IDisposable
    {
        private readonly SourceCache<LicenseModel, string> _sourceCache;
        private readonly BehaviorSubject<CacheState> _cacheStateSubject;

        public RealTimeCache()
        {
            // The key selector makes Id the identity, so a later license with the same Id replaces
            // the earlier one.
            _sourceCache = new SourceCache<LicenseModel, string>(license => license.Id);
            Licenses = _sourceCache.Connect().AsObservableCache();

            CurrentCacheState = Core.RealtimeCache.CacheState.NotInitialized;
            // BehaviorSubject replays the latest state, so a new subscriber at once gets
            // NotInitialized or whatever state is current.
            _cacheStateSubject = new BehaviorSubject<CacheState>(CurrentCacheState);
        }

        public IObservableCache<LicenseModel, string> Licenses { get; }

        public IObservable<CacheState> CacheState => _cacheStateSubject;

        public CacheState CurrentCacheState { get; private set; }

        public void Reset()
        {
            // The state is published as NotInitialized before Clear, so state subscribers see it
            // while Licenses still holds the old items.
            UpdateCacheState(Core.RealtimeCache.CacheState.NotInitialized);
            _sourceCache.Clear();
        }

        public void Initialize(IEnumerable<LicenseModel> licenses)
        {
            UpdateCacheState(Core.RealtimeCache.CacheState.Initializing);
            // Clear and refill run in one Edit, so observers receive a single batched change set.
            // If enumerating licenses throws, the code after the Edit is not reached and the state
            // remains Initializing.
            _sourceCache.Edit(innerCache =>
            {
                innerCache.Clear();
                foreach (var license in licenses)
                {
                    innerCache.AddOrUpdate(license);
                }
            });
            UpdateCacheState(Core.RealtimeCache.CacheState.Initialized);
        }

        public void AddOrUpdate(IEnumerable<LicenseModel> licenses)
        {
            // Leaves CacheState untouched. Items are upserted by Id in one batch.
            _sourceCache.Edit(innerCache =>
            {
                foreach (var license in licenses)
                {
                    innerCache.AddOrUpdate(license);
                }
            });
        }

        public void Remove(IEnumerable<string> licenseIds)
        {
            _sourceCache.RemoveKeys(licenseIds);
        }

        private void UpdateCacheState(CacheState newCacheState)
        {
            // Only real transitions are published. Calling Initialize twice emits Initializing and
            // then Initialized again, because each step differs from the one before.
            if (CurrentCacheState != newCacheState)
            {
                CurrentCacheState = newCacheState;
                _cacheStateSubject.OnNext(CurrentCacheState);
            }
        }

        public void Dispose()
        {
            _sourceCache?.Dispose();
            Licenses?.Dispose();
        }
    }
}
