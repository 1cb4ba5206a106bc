using System.Collections.Generic;
using System.Linq;

namespace VELNONOR.Licensing.ManagerTool.ToolApi
{
    /// <summary>
    /// The type of message that was logged
    /// </summary>
    public enum LogLevel
    {
        Error,
        Warning,
        Info
    }

    /// <summary>
    /// The object Tool.OnLogMessage subscribers will receive
    /// </summary>
    public class LogMessage
    {
        /// <summary>
        /// The level of logging message
        /// </summary>
        public LogLevel Level { get; set; }

        /// <summary>
        /// The log message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Potential additional data from velnonor library
        /// </summary>
        public Dictionary<string, string> MetaData { get; set; }
    }
}
