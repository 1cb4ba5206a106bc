/*
 * Finds a product on a given host key inside parsed HASP info and builds a scope string that
 * targets it. The public method flattens hosts into their host keys and keeps those whose Id
 * equals hostKeyId. It then flattens those into products, keeps the ones matching productId and
 * builds a ProductScopeResult from the first match.
 */
using Velnonor.Licensing.Sentinel.Builders;
using Velnonor.Licensing.Sentinel.Model;
using System.Linq;

namespace Velnonor.Licensing.Sentinel
{
    public static class ProductDiscoverer
    {
        /// <summary>
        /// Returns null when no pair of host key and product matches; if the key appears under
        /// several hosts, the first host in order wins.
        /// </summary>
        public static ProductScopeResult GetProductScope(XmlHaspInfo haspInfo, string hostKeyId, int productId)
        {
            var result = haspInfo.Hosts
                .SelectMany(host => host.HostKeys, (host, hostKey) => new { host, hostKey })
                .Where(d => d.hostKey.Id == hostKeyId)
                .SelectMany(d => d.hostKey.Product, (d, product) => new { d, product })
                .Where(d => d.product.Id == productId)
                .Select(d => { return GetProductScope(d.d.host, d.d.hostKey, d.product); })
                .FirstOrDefault();

            return result;
        }

        private static ProductScopeResult GetProductScope(XmlHost host, XmlHostKey haspKey, XmlProduct product)
        {
            var result = new ProductScopeResult();

            // The scope names the host's license manager, the key id and the product id, joined
            // with And().
            var scope = new HaspScopeBuilder()
                .And().LicenseManager(host.HostName)
                .And().HaspId(haspKey.Id)
                .And().ProductId(product.Id.ToString())
                .Build();

            result.Scope = scope;
            result.Host = host;
            result.HostKey = haspKey;
            result.Product = product;
            return result;
        }
    }

    /// <summary>
    /// Bundles the scope string with the host, key and product it was built from.
    /// </summary>
    public class ProductScopeResult
    {
        public string Scope { get; set; }

        public XmlHost Host { get; set; }
        public XmlHostKey HostKey { get; set; }
        public XmlProduct Product { get; set; }
    }
}
