/*
 * Holds immutable settings for one named HTTP client: its base address and the name of the token
 * client whose credentials authorize it.
 */
namespace VELNONOR.Chassis.HttpClient.Authentication
{
    public class ClientInfo
    {
        public string Name { get; }
        public string BaseAddress { get; }
        public string TokenClientName { get; }

        public ClientInfo(string name, string baseAddress, string tokenClientName)
        {
            Name = name;
            BaseAddress = baseAddress;
            TokenClientName = tokenClientName;
        }
    }
}
