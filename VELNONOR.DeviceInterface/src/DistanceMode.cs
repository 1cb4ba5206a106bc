using System;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// Wraps smx/tracker/DistanceMode, the distance measure mode a Tracker reports and changes.
    /// </summary>
    public class DistanceMode : JObject
    {
        public DistanceMode(IntPtr jniInstance) : base(jniInstance) { }
        protected DistanceMode(JConstructor constructor, params object[] args) : base(constructor, args) { }
    }
}
