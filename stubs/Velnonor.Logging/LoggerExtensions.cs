// Stand-in for the maker's Velnonor.Logging library (not served): the level helper 005 calls
// (logger.Info(text)), writing one LogMessage through ILogger.Write.
namespace Velnonor.Logging
{
  public static class LoggerExtensions
  {
    public static void Info(this ILogger logger, string message)
    {
      logger.Write(new LogMessage(LogLevel.Info, message));
    }
  }
}
