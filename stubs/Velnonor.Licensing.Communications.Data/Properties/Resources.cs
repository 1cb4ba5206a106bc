// Stand-in for the certificate resources of the maker's Velnonor.Licensing.Communications library
// (hidden, not in the tree). Each resource here is the name of an item that DataManager hands out
// from the development certificates it makes on first use; no certificate is stored in code.
namespace Velnonor.Licensing.Communications.Properties
{
    public static class Resources
    {
        /// <summary>The server certificate with its private key (PFX).</summary>
        public static string server_pfx => "server.pfx";

        /// <summary>The password of <see cref="server_pfx"/>.</summary>
        public static string server_pfx_key => "server.pfx.key";

        /// <summary>The client certificate with its private key (PFX).</summary>
        public static string client_pfx => "client.pfx";

        /// <summary>The password of <see cref="client_pfx"/>.</summary>
        public static string client_pfx_key => "client.pfx.key";

        /// <summary>The certificate of the authority that issued both (DER, no private key).</summary>
        public static string ca_cer => "ca.cer";
    }
}
