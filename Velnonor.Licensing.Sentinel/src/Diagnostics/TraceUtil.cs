using System.Diagnostics;
using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Diagnostics
{
    /// <summary>
    /// A class to help with tracing.
    /// </summary>
    public static class TraceUtil
    {
        /// <summary>
        /// The root path that will be traced.
        /// </summary>
        private const string TraceRoot = "VELNONOR.Licensing.Sentinel";

        /// <summary>
        /// Traces it.
        /// </summary>
        /// <param name="message">The message.</param>
        public static void TraceIt(string message)
        {
            // Every line is prefixed with the root, for example "VELNONOR.Licensing.Sentinel :
            // text".
            Trace.WriteLine(TraceRoot + " : " + message);
        }

        /// <summary>
        /// The message is a composite format string; a brace in it that does not match args throws
        /// FormatException.
        /// </summary>
        public static void TraceIt(string message, params object[] args)
        {
            Trace.WriteLine(string.Format("{0} : {1}", TraceRoot, string.Format(message, args)));
        }
    }
}
