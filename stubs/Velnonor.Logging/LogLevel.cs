// Stand-in for the maker's Velnonor.Logging library (not served): the levels a LogMessage carries.
namespace Velnonor.Logging
{
  public enum LogLevel
  {
    Debug,
    Info,
    Warn,
    Error,
    Fatal
  }
}
