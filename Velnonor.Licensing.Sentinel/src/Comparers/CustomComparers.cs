using Velnonor.Licensing.Sentinel.Model;

namespace Velnonor.Licensing.Sentinel.Comparers
{
    internal static class CustomComparers
    {
        private const string LocalhostIpAddress = "127.0.0.1";

        /// <summary>
        /// Compares types without regard to case, using the current culture's lowercasing.
        /// </summary>
        public static int HostKeyTypeComparison(XmlHostKey x, XmlHostKey y)
        {
            return x.Type.ToLower().CompareTo(y.Type.ToLower());
        }

        /// <summary>
        /// The loopback host sorts before all others; if both are loopback, they compare equal. Other
        /// hosts compare by their untrimmed address string.
        /// </summary>
        public static int HostScopeComparison(XmlHost x, XmlHost y)
        {
            if (x.IpAddress.Trim() == LocalhostIpAddress && y.IpAddress.Trim() == LocalhostIpAddress) return 0;
            if (x.IpAddress.Trim() == LocalhostIpAddress) return -1;
            if (y.IpAddress.Trim() == LocalhostIpAddress) return 1;
            return x.IpAddress.CompareTo(y.IpAddress);
        }
    }
}
