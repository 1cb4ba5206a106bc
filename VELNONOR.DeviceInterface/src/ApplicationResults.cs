using System;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// Wraps smx/tracker/ApplicationResults, the results Tracker.applicationResults returns for an application.
    /// </summary>
    public class ApplicationResults : JObject
    {
        public ApplicationResults(IntPtr jniInstance) : base(jniInstance) { }
        protected ApplicationResults(JConstructor constructor, params object[] args) : base(constructor, args) { }
    }
}
