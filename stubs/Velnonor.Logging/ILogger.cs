// Stand-in for the maker's Velnonor.Logging library (not served): the logger interface that
// 005's ConsoleLogger and 019's DummyLogger implement. Both implement Write(LogMessage) only.
namespace Velnonor.Logging
{
  public interface ILogger
  {
    void Write(LogMessage message);
  }
}
