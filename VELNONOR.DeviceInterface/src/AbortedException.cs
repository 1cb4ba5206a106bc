using System;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// Wraps smx/tracker/AbortedException, the TrackerException of a command that was aborted.
    /// </summary>
    public class AbortedException : TrackerException
    {
        private static readonly JClass classRef;

        static AbortedException()
        {
            classRef = JClass.forName("smx/tracker/AbortedException");
        }

        public AbortedException(IntPtr jniInstance) : base(jniInstance)
        {
        }
    }
}
