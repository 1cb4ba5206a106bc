using Velnonor.Licensing.Core.Helpers;
using System.Collections.Generic;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// Represents a product key which contains all logged in <see cref="LoggedInFeature"/>s.
    /// </summary>
    public class LoggedInHaspProduct
    {
        /// <summary>
        /// Hasp id.
        /// </summary>
        public string HaspId => HostKey.Id;

        /// <summary>
        /// The id of the corresponding product.
        /// </summary>
        public int ProductId => Product.Id;

        /// <summary>
        /// The scope information.
        /// </summary>
        public XmlHostKey HostKey { get; }

        /// <summary>
        /// The product information.
        /// </summary>
        public XmlProduct Product { get; }

        /// <summary>
        /// A list of <see cref="LoggedInFeature"/>s.
        /// </summary>
        public IList<LoggedInFeature> Features { get; }

        /// <summary>
        /// Initializes a new instance of <see cref="LoggedInHaspProduct"/> with a
        /// <see cref="ProductScopeResult"/> and a <see cref="LoggedInFeature"/> range.
        /// </summary>
        public LoggedInHaspProduct(ProductScopeResult scope, IList<LoggedInFeature> features)
        {
            // HaspId and ProductId read through to these objects, so a null HostKey or Product
            // only fails later, when those properties are read.
            HostKey = scope.HostKey;
            Product = scope.Product;
            // The list is kept by reference. LoggedInProduct.AddLoggedInProduct copies its items,
            // not the list.
            Features = features;
        }
    }
}
