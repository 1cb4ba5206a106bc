/*
 * Fills one element of a HaspActionBuilder document with text or with nested children, each child
 * getting a builder of its own.
 */
namespace Velnonor.Licensing.Sentinel.Infrastructure
{
    using System;
    using System.Xml;

    public class HaspActionElementBuilder
    {
        private XmlNode _root;

        internal HaspActionElementBuilder(XmlNode root)
        {
            _root = root;
        }

        public HaspActionElementBuilder AddValue(object value)
        {
            var stringValue = value.ToString();
            // Booleans become 1 or 0, so true is written as 1 rather than True; other values use
            // ToString, and a null value throws.
            if (value is bool valueAsBool)
            {
                stringValue = valueAsBool ? "1" : "0";
            }

            _root.InnerText = stringValue;

            return this;
        }

        public HaspActionElementBuilder AddElement(string name, Action<HaspActionElementBuilder> buildAction)
        {
            var element = _root.OwnerDocument.CreateElement(name);
            _root.AppendChild(element);

            // Here the callback is required and is not null-checked.
            buildAction.Invoke(new HaspActionElementBuilder(element));

            return this;
        }
    }
}
