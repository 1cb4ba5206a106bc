/*
 * Pairs a scope XML string with the host, host key and product it was built from.
 */
using Velnonor.Licensing.Sentinel.Model;

namespace Velnonor.Licensing.Sentinel.Infrastructure
{
    public class ProductScopeResult
    {
        public string Scope { get; set; }
        public XmlHost Host { get; set; }
        public XmlHostKey HostKey { get; set; }
        public XmlProduct Product { get; set; }
    }
}
