/*
 * Adds scope elements side by side. Each method appends to the same current element and returns
 * this builder, so repeated calls produce siblings.
 */
using System.Xml;

namespace Velnonor.Licensing.Sentinel.Builders
{
    /// <summary>
    /// Haspscope Builder.
    /// </summary>
    internal class HaspScopePlainBuilder : HaspScopeBuilderBase
    {
        /// <summary>
        /// Root is the element the siblings go under, handed over by Or.
        /// </summary>
        public HaspScopePlainBuilder(HaspScopeBuilder builder, XmlElement root)
        {
            _builder = builder;
            _root = root;
        }

        public HaspScopePlainBuilder HaspId(string id)
        {
            var element = _root.OwnerDocument.CreateElement("hasp");
            element.SetAttribute("id", id);
            _root.AppendChild(element);

            // Example: Or().HaspId("1").ProductId("2") puts hasp and product as two separate
            // children of haspscope, not nested.
            return this;
        }

        public HaspScopePlainBuilder ProductId(string id)
        {
            var element = _root.OwnerDocument.CreateElement("product");
            element.SetAttribute("id", id);
            _root.AppendChild(element);

            return this;
        }

        /// <summary>
        /// Specify the hostname of the license manager
        /// </summary>
        public HaspScopePlainBuilder LicenseManager(string hostname = "localhost")
        {
            var element = _root.OwnerDocument.CreateElement("license_manager");
            element.SetAttribute("hostname", hostname);
            _root.AppendChild(element);

            return this;
        }
    }
}
