namespace Velnonor.Licensing.Server.Helpers
{
    /// <summary>
    /// Provides validation to server address
    /// </summary>
    public class ServerAddressHelper
    {
        /// <summary>
        /// Enable to pass a server address to the licensing manager
        /// </summary>
        /// <param name="serverAddress">The address of the server.
        /// If performing an activation with a local server, use "lservrc-web+"
        /// If using a web administration server, use "https://localhost:1947/_int_/"</param>
        /// <returns>Server address formatted commonly</returns>
        public static string ValidateServerAddress(string serverAddress)
        {
            // Trim white space
            serverAddress = serverAddress.Trim();

            // Ensure trailing slash
            if (serverAddress.EndsWith("/") == false)
            {
                // Only one slash is added, and only when missing; whitespace-only input becomes
                // "/", and null throws at Trim.
                serverAddress += "/";
            }

            return serverAddress;
        }
    }
}
