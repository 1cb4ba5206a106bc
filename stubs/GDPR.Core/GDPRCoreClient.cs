// Stand-in for the maker's GDPR.Core client (not served), which asks the maker's consent service
// what the current user agreed to. No consent service is reachable here, so no consent to
// monitoring is ever on record: the answer is "can function, cannot monitor".
using System;
using System.Reactive.Linq;

namespace GDPR.Core
{
    public interface IGDPRCoreClient
    {
        IObservable<(bool canFunction, bool canMonitor)> GDPRForCurrentUser(string appName);
    }

    public class GDPRCoreClientFactory
    {
        public IGDPRCoreClient NewGDPRCoreClient() => new NoConsentServiceClient();

        private class NoConsentServiceClient : IGDPRCoreClient
        {
            public IObservable<(bool canFunction, bool canMonitor)> GDPRForCurrentUser(string appName)
                => Observable.Return((true, false));
        }
    }
}
