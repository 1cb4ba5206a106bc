/*
 * Builds an XML string with a haspscope root listing hasp entries by id and license_manager
 * entries by host name. Each call appends a child in call order, duplicates included, and Build
 * serializes declaration and root without indentation; for example, AddHaspId("123").Build()
 * yields the declaration followed by <haspscope><hasp id="123" /></haspscope>.
 */
namespace Velnonor.Licensing.Sentinel.Infrastructure
{
    using System.IO;
    using System.Xml;

    internal class HaspScopeBuilder
    {
        private XmlDocument _document;
        private XmlElement _root;

        public HaspScopeBuilder()
        {
            _document = new XmlDocument();
            _document.AppendChild(_document.CreateXmlDeclaration("1.0", "UTF-8", null));
            _root = _document.CreateElement("haspscope");
            _document.AppendChild(_root);
        }

        public HaspScopeBuilder AddHaspId(string id)
        {
            var haspElement = _document.CreateElement("hasp");
            haspElement.SetAttribute("id", id);
            _root.AppendChild(haspElement);

            return this;
        }

        /// <summary>
        /// Without an argument the entry names localhost.
        /// </summary>
        public HaspScopeBuilder AddLicenseManager(string hostname = "localhost")
        {
            var licenseManagerElement = _document.CreateElement("license_manager");
            licenseManagerElement.SetAttribute("hostname", hostname);

            _root.AppendChild(licenseManagerElement);

            return this;
        }

        public string Build()
        {
            using var writer = new StringWriter();
            using (var xmlTextWriter = new XmlTextWriter(writer))
            {
                xmlTextWriter.Formatting = Formatting.None;
                _document.WriteContentTo(xmlTextWriter);
            }

            return writer.ToString();
        }
    }
}
