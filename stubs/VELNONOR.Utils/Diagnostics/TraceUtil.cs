// Stand-in for the maker's VELNONOR.Utils library (not served): TraceUtil as 007, 011 and 019 call it.
using System.Diagnostics;

namespace VELNONOR.Utils.Diagnostics
{
    /// <summary>
    /// Writes trace lines prefixed with the process's trace root.
    /// </summary>
    public static class TraceUtil
    {
        /// <summary>
        /// Set once at start-up by the application (e.g. "VELNONOR.Licensing.BackgroundApp").
        /// </summary>
        public static string DefaultTraceRoot { get; set; } = "VELNONOR";

        public static void TraceIt(string message)
        {
            Trace.WriteLine(DefaultTraceRoot + " : " + message);
        }
    }
}
