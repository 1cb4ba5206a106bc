/*
 * Builds a format XML document. HaspFormatBuilder owns the document and its root, and each
 * HaspFormatElementBuilder points at one node in it. AddElement moves down into a new child,
 * AddAttribute and AddSimpleElement add leaf entries at the current level, and CloseElement moves
 * up to the parent. Every element builder calls back into the owning builder for Build, so the
 * string can be produced from any depth.
 */
using System.IO;
using System.Xml;

namespace Velnonor.Licensing.Sentinel.Builders
{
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

        /// <summary>
        /// For example, new HaspFormatBuilder().AddRoot().AddElement("hasp").AddAttribute("id")
        /// yields a haspformat root carrying root="hasp_info", with a hasp child that holds
        /// attribute name="id".
        /// </summary>
        public HaspFormatBuilder AddRoot(string root = "hasp_info")
        {
            _root.SetAttribute("root", root);
            return this;
        }

        public HaspFormatBuilder AddFormat(string format)
        {
            _root.SetAttribute("format", format);
            return this;
        }

        public HaspFormatElementBuilder AddElement(string name)
        {
            var element = _document.CreateElement(name);
            _root.AppendChild(element);
            return new HaspFormatElementBuilder(element, this);
        }

        public string Build()
        {
            using (var stringWriter = new StringWriter())
            {
                using (var xmlTextWriter = new XmlTextWriter(stringWriter))
                {
                    xmlTextWriter.Formatting = Formatting.None;
                    _document.WriteContentTo(xmlTextWriter);
                }

                // The string is read after the writer's using block ends, so the writer's output
                // has been flushed.
                return stringWriter.ToString();
            }
        }
    }

    public class HaspFormatElementBuilder
    {
        private XmlNode _root;
        private readonly HaspFormatBuilder _builder;

        internal HaspFormatElementBuilder(XmlNode root, HaspFormatBuilder builder)
        {
            _root = root;
            _builder = builder;
        }

        public HaspFormatElementBuilder AddAttribute(string name)
        {
            var element = _root.OwnerDocument.CreateElement("attribute");
            element.SetAttribute("name", name);
            _root.AppendChild(element);

            return this;
        }

        public HaspFormatElementBuilder AddSimpleElement(string name)
        {
            var element = _root.OwnerDocument.CreateElement("element");
            element.SetAttribute("name", name);
            _root.AppendChild(element);

            return this;
        }

        public HaspFormatElementBuilder AddElement(string name)
        {
            var element = _root.OwnerDocument.CreateElement(name);
            _root.AppendChild(element);
            return new HaspFormatElementBuilder(element, _builder);
        }

        public HaspFormatElementBuilder CloseElement()
        {
            // ParentNode stays an XmlNode, so climbing above the root element reaches the document
            // itself.
            return new HaspFormatElementBuilder(_root.ParentNode, _builder);
        }

        public string Build()
        {
            return _builder.Build();
        }
    }
}
