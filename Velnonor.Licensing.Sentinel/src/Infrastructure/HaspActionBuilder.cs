/*
 * Builds an XML string with a config root in one call chain: each method changes the shared
 * in-memory document and returns the builder, child content is filled through
 * HaspActionElementBuilder callbacks, and Build serializes the whole document, declaration
 * included, without indentation.
 */
namespace Velnonor.Licensing.Sentinel.Infrastructure
{
    using System;
    using System.IO;
    using System.Xml;

    internal class HaspActionBuilder
    {
        private readonly XmlDocument _document;
        private readonly XmlElement _root;

        public HaspActionBuilder()
        {
            _document = new XmlDocument();
            _document.AppendChild(_document.CreateXmlDeclaration("1.0", "UTF-8", null));
            _root = _document.CreateElement("config");
            _document.AppendChild(_root);
        }

        public HaspActionBuilder AddFormat(string format)
        {
            // Setting the attribute again replaces it, so only the last format passed is kept.
            _root.SetAttribute("format", format);

            return this;
        }

        public HaspActionBuilder AddElement(string name, Action<HaspActionElementBuilder> buildAction = null)
        {
            var element = _document.CreateElement(name);
            // Children are appended in call order, and repeated names give repeated elements.
            _root.AppendChild(element);

            // With no callback the element stays empty.
            buildAction?.Invoke(new HaspActionElementBuilder(element));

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
