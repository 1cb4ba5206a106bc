using System.Collections.Generic;

namespace Velnonor.Licensing.Core.Model
{
    /// <summary>
    /// Login outcome; feature id sequences are stored as given and may be lazy.
    /// </summary>
    public struct LoggedInResult
    {
        public LoggedInResult(LoginState state, IEnumerable<int> loggedInFeatureIds, IEnumerable<int> notLoggedInFeatureIds)
        {
            State = state;
            LoggedInFeatureIds = loggedInFeatureIds;
            NotLoggedInFeatureIds = notLoggedInFeatureIds;
        }

        public LoginState State { get; }

        public IEnumerable<int> LoggedInFeatureIds { get; }

        public IEnumerable<int> NotLoggedInFeatureIds { get; }
    }
}
