using System;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// Wraps smx/tracker/TrackerException, the error the tracker reports for a failed command. It
    /// reaches .NET thrown from a call, or through CommandCompleteEvent.getRelatedException.
    /// </summary>
    public class TrackerException : JException
    {
        private static readonly JClass classRef;
        private static readonly JStringMethod _getText0;

        static TrackerException()
        {
            classRef = JClass.forName("smx/tracker/TrackerException");
            _getText0 = new JStringMethod(classRef, "getText", "()Ljava/lang/String;", false);
        }

        public TrackerException(IntPtr jniInstance) : base(jniInstance)
        {
        }

        /// <summary>
        /// The tracker's own description of the error.
        /// </summary>
        public string getText()
        {
            return _getText0.callString(this);
        }
    }
}
