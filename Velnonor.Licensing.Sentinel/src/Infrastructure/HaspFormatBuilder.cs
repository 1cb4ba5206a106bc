/*
 * Builds an XML string whose root element name is chosen by the caller, haspformat by default.
 * Root-level settings become attributes on that element, child elements are appended in call order
 * and filled through HaspFormatElementBuilder callbacks, and Build serializes the shared document,
 * declaration included, without indentation.
 */
namespace Velnonor.Licensing.Sentinel.Infrastructure
{
    using System;
    using System.IO;
    using System.Xml;

    internal class HaspFormatBuilder
    {
        private readonly XmlDocument _document;
        private readonly XmlElement _root;

        public HaspFormatBuilder(string root = "haspformat")
        {
            _document = new XmlDocument();
            _document.AppendChild(_document.CreateXmlDeclaration("1.0", "UTF-8", null));
            _root = _document.CreateElement(root);
            _document.AppendChild(_root);
        }

        public HaspFormatBuilder AddRoot(string root = "hasp_info")
        {
            // Uses hasp_info when no name is passed; a repeated call overwrites the attribute, and
            // AddFormat behaves the same for format.
            _root.SetAttribute("root", root);

            return this;
        }

        public HaspFormatBuilder AddFormat(string format)
        {
            _root.SetAttribute("format", format);

            return this;
        }

        public HaspFormatBuilder AddElement(string name, Action<HaspFormatElementBuilder> buildAction = null)
        {
            var element = _document.CreateElement(name);
            _root.AppendChild(element);

            // Without a callback the element is added empty.
            buildAction?.Invoke(new HaspFormatElementBuilder(element));

            return this;
        }

        public string Build()
        {
            using var writer = new StringWriter();
            // Disposing the XML writer before ToString flushes all of its output into the
            // StringWriter.
            using (var xmlTextWriter = new XmlTextWriter(writer))
            {
                xmlTextWriter.Formatting = Formatting.None;
                _document.WriteContentTo(xmlTextWriter);
            }

            return writer.ToString();
        }
    }
}
