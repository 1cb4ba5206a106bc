/*
 * Describes the contents of one element of a HaspFormatBuilder document, using marker children
 * that carry a name attribute or nested elements with builders of their own.
 */
namespace Velnonor.Licensing.Sentinel.Infrastructure
{
    using System;
    using System.Xml;

    public class HaspFormatElementBuilder
    {
        private XmlNode _root;

        internal HaspFormatElementBuilder(XmlNode root)
        {
            _root = root;
        }

        public HaspFormatElementBuilder AddAttribute(string name)
        {
            // OwnerDocument is used so the new node belongs to the same document; for example,
            // AddAttribute("id") appends <attribute name="id" />.
            var element = _root.OwnerDocument.CreateElement("attribute");
            element.SetAttribute("name", name);

            _root.AppendChild(element);

            return this;
        }

        public HaspFormatElementBuilder AddSimpleElement(string name)
        {
            // Same shape as AddAttribute, differing only in the element tag.
            var element = _root.OwnerDocument.CreateElement("element");
            element.SetAttribute("name", name);

            _root.AppendChild(element);

            return this;
        }

        public HaspFormatElementBuilder AddElement(string name, Action<HaspFormatElementBuilder> buildAction = null)
        {
            var element = _root.OwnerDocument.CreateElement(name);
            _root.AppendChild(element);

            buildAction?.Invoke(new HaspFormatElementBuilder(element));

            return this;
        }
    }
}
