using System;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// Wraps the Java interface smx/tracker/TrackerInterface, from which a Tracker can be built.
    /// </summary>
    public class TrackerInterface : JObject
    {
        public TrackerInterface(IntPtr jniInstance) : base(jniInstance) { }
        protected TrackerInterface(JConstructor constructor, params object[] args) : base(constructor, args) { }
    }
}
