// Stand-in for the maker's Velnonor.Logging library (not served): one message handed to ILogger.Write.
namespace Velnonor.Logging
{
  public class LogMessage
  {
    public LogMessage(LogLevel level, string text)
    {
      Level = level;
      Text = text;
    }

    public LogLevel Level { get; }

    public string Text { get; }
  }
}
