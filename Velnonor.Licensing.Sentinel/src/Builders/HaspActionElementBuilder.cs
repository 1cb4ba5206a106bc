/*
 * Writes a value as the text of the element the chain currently points at.
 */
using System.Xml;

namespace Velnonor.Licensing.Sentinel.Builders
{
    /// <summary>
    /// Haspaction Builder
    /// </summary>
    internal class HaspActionElementBuilder : HaspActionBuilderBase
    {
        internal HaspActionElementBuilder(HaspActionBuilder builder, XmlElement root)
        {
            _builder = builder;
            _root = root;
        }

        public HaspActionElementBuilder AddValue(object value)
        {
            string text = value.ToString();
            // Booleans become 1 or 0 instead of True or False, and a null value throws at ToString
            // above.
            if (value is bool)
            {
                bool boolValue = (bool)value;
                text = (boolValue ? "1" : "0");
            }
            // InnerText replaces any child elements already added here.
            _root.InnerText = text;
            return this;
        }
    }
}
