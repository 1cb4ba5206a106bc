/*
 * Holds the state shared by an action chain: the owning builder and the current element.
 * AddElement moves down into a new child, and CloseElement moves up to the parent.
 */
using System.Xml;

namespace Velnonor.Licensing.Sentinel.Builders
{
    /// <summary>
    /// Haspaction Builder
    /// </summary>
    internal class HaspActionBuilderBase
    {
        protected HaspActionBuilder _builder;
        protected XmlElement _root;

        public HaspActionElementBuilder AddElement(string name)
        {
            var element = _root.OwnerDocument.CreateElement(name);
            _root.AppendChild(element);
            return new HaspActionElementBuilder(_builder, element);
        }

        public HaspActionElementBuilder CloseElement()
        {
            // At the top element, ParentNode is the XmlDocument, so the as-cast yields null.
            return new HaspActionElementBuilder(_builder, _root.ParentNode as XmlElement);
        }

        /// <summary>
        /// Build the haspaction.
        /// </summary>
        /// <returns>Haspaction string.</returns>
        public virtual string Build()
        {
            return _builder.Build();
        }
    }
}
