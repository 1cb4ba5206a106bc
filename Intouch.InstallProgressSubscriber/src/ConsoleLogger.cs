/*
 * Writes log entries to the console, prefixing Info entries with "!" and every other level with
 * "#". Each public entry point passes its level into the private Write, which prints only the
 * message text.
 */
using Velnonor.Logging;

namespace Intouch.InstallProgressSubscriber
{
  using System;

  internal class ConsoleLogger : ILogger
  {
    private void Write(
      LogLevel      level,
      string        feature,
      string        message)
    {
      // Feature is unused, so only the level decides the prefix and Debug, Warn, Error and Fatal
      // all print the same way.
      if (level == LogLevel.Info)
        Console.WriteLine("! " + message);
      else
        Console.WriteLine("# " + message);
    }

    public void Write(LogMessage message)
    {
      // A LogMessage supplies no feature here, so an empty one is passed.
      Write(message.Level, string.Empty, message.Text);
    }

    /// <inheritdoc />
    public void Debug(string feature, string message, params object[] parameters)
    {
      Write(LogLevel.Debug, feature, message);
    }

    /// <inheritdoc />
    public void Warn(string            feature,
                     Exception         exception,
                     string            message,
                     params object[] parameters)
    {
      // The exception and format parameters are dropped, so neither shows up in the output.
      Write(LogLevel.Warn, feature, message);
    }

    /// <inheritdoc />
    public void Error(string            feature,
                      Exception         exception,
                      string            message,
                      params object[] parameters)
    {
      Write(LogLevel.Error, feature, message);
    }

    /// <inheritdoc />
    public void Fatal(string            feature,
                      Exception         exception,
                      string            message,
                      params object[] parameters)
    {
      Write(LogLevel.Fatal, feature, message);
    }
  }
}
