/*
 * Implements ILogger with a Write method that silently discards every message it receives.
 */
using Velnonor.Logging;

namespace Velnonor.Licensing.Server.Clients
{
    class DummyLogger : ILogger
    {
        public void Write(LogMessage message)
        {

        }
    }
}
