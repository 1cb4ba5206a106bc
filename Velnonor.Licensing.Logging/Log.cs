using System;
using System.Runtime.CompilerServices;
using Serilog;

namespace Velnonor.Licensing.Logging
{
    /// <summary>
    /// Hands out loggers that carry their source as context. Each call asks the current
    /// Serilog logger, so loggers taken after LogBuilder.AddLogging write to its sink.
    /// </summary>
    public static class Log
    {
        public static ILogger For<T>()
        {
            return Serilog.Log.ForContext<T>();
        }

        public static ILogger For(object source)
        {
            return For(source.GetType());
        }

        public static ILogger For(Type source)
        {
            return Serilog.Log.ForContext(source);
        }

        /// <summary>
        /// Adds where the call was made (member, file, line) and the exception's type.
        /// </summary>
        public static ILogger Here(this ILogger logger, Exception exception,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            return logger
                .ForContext("MemberName", memberName)
                .ForContext("FilePath", sourceFilePath)
                .ForContext("LineNumber", sourceLineNumber)
                .ForContext("ExceptionType", exception?.GetType().FullName);
        }
    }
}
