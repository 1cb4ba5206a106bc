/*
 * Adds scope elements so that each one becomes the parent of the next. Every method appends under
 * the current element and returns a builder positioned on the new child.
 */
using System.Xml;

namespace Velnonor.Licensing.Sentinel.Builders
{
    /// <summary>
    /// Haspscope Builder.
    /// </summary>
    internal class HaspScopeNestedBuilder : HaspScopeBuilderBase
    {
        public HaspScopeNestedBuilder(HaspScopeBuilder builder, XmlElement root)
        {
            _builder = builder;
            _root = root;
        }

        public HaspScopeNestedBuilder HaspId(string id)
        {
            var element = _root.OwnerDocument.CreateElement("hasp");
            element.SetAttribute("id", id);
            _root.AppendChild(element);

            // Example: And().HaspId("1").ProductId("2") gives a hasp id="1" element that contains
            // product id="2", both under haspscope.
            return new HaspScopeNestedBuilder(_builder, element);
        }

        public HaspScopeNestedBuilder ProductId(string id)
        {
            var element = _root.OwnerDocument.CreateElement("product");
            element.SetAttribute("id", id);
            _root.AppendChild(element);

            return new HaspScopeNestedBuilder(_builder, element);
        }

        /// <summary>
        /// Specify the hostname of the license manager
        /// </summary>
        public HaspScopeNestedBuilder LicenseManager(string hostname = "localhost")
        {
            // With no argument, the hostname attribute is localhost.
            var element = _root.OwnerDocument.CreateElement("license_manager");
            element.SetAttribute("hostname", hostname);
            _root.AppendChild(element);

            return new HaspScopeNestedBuilder(_builder, element);
        }
    }
}
