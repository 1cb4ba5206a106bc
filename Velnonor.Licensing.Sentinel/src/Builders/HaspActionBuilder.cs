/*
 * Builds an XML document with a config root and serializes it as one string with no line breaks.
 * This builder owns the document. Element builders made through AddElement share its tree and
 * reach Build through _builder.
 */
using System.IO;
using System.Xml;

namespace Velnonor.Licensing.Sentinel.Builders
{
    /// <summary>
    /// Haspaction Builder
    /// </summary>
    internal class HaspActionBuilder : HaspActionBuilderBase
    {
        private readonly XmlDocument _document;

        /// <summary>
        /// Attaches to an element of an existing document, so new children are created from that
        /// element's OwnerDocument.
        /// </summary>
        public HaspActionBuilder(XmlElement root)
        {
            // Pointing _builder at this instance lets every child element builder reach this
            // serializing override of Build.
            _builder = this;
            _root = root;
        }

        public HaspActionBuilder()
        {
            _builder = this;
            _document = new XmlDocument();
            _document.AppendChild(_document.CreateXmlDeclaration("1.0", "UTF-8", null));

            _root = _document.CreateElement("config");
            _document.AppendChild(_root);
        }

        /// <summary>
        /// Sets the format attribute of the root element.
        /// </summary>
        public HaspActionBuilder AddFormat(string format)
        {
            _root.SetAttribute("format", format);
            return this;
        }

        public override string Build()
        {
            //Serialize xml with no indentation or newline format.
            using (var stringWriter = new StringWriter())
            {
                using (var xmlTextWriter = new XmlTextWriter(stringWriter))
                {
                    xmlTextWriter.Formatting = Formatting.None;
                    _document.WriteContentTo(xmlTextWriter);
                    return stringWriter.ToString();
                }
            }
        }
    }
}
