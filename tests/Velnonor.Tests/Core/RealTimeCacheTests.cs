/*
 * Checks that RealTimeCache passes each change to its Licenses subscribers in order and that
 * Initialize steps through its CacheState values. The first test counts the change reasons a
 * subscriber receives for one licence. The second test records the state values a CacheState
 * subscriber receives, then checks the licence count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DynamicData;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.RealtimeCache;
using Xunit;

namespace Velnonor.Tests.Core
{
    public class RealTimeCacheTests
    {
        [Fact]
        public void Subscriber_sees_add_update_and_remove()
        {
            using var cache = new RealTimeCache();
            var seen = new List<ChangeReason>();
            // Keeps only the ChangeReason of every change in every batch, so the assertion below
            // checks the order of changes and ignores how they were batched.
            using var subscription = cache.Licenses.Connect().Subscribe(changes => seen.AddRange(changes.Select(c => c.Reason)));

            cache.AddOrUpdate(new[] { new LicenseModel { Id = "100", Products = new LicenseProductModel[0] } });
            // The Id is the same as in the previous call, so this call must be reported as an
            // Update and not as a second Add.
            cache.AddOrUpdate(new[] { new LicenseModel { Id = "100", IsLocked = true, Products = new LicenseProductModel[0] } });
            cache.Remove(new[] { "100" });

            Assert.Equal(new[] { ChangeReason.Add, ChangeReason.Update, ChangeReason.Remove }, seen);
            // The Remove has to empty the cache. An Add followed by a Remove would leave the count
            // at 0 even without the Update.
            Assert.Equal(0, cache.Licenses.Count);
        }

        [Fact]
        public void Initialize_publishes_initialized_after_the_licenses_are_in()
        {
            using var cache = new RealTimeCache();
            var states = new List<CacheState>();
            using var subscription = cache.CacheState.Subscribe(s => states.Add(s));

            cache.Initialize(new[] { new LicenseModel { Id = "7", Products = new LicenseProductModel[0] } });

            // NotInitialized comes first because the subscription is made before Initialize. The
            // test therefore expects the current state to be delivered when the subscription is
            // made.
            Assert.Equal(new[] { CacheState.NotInitialized, CacheState.Initializing, CacheState.Initialized }, states);
            Assert.Equal(1, cache.Licenses.Count);
        }
    }
}
