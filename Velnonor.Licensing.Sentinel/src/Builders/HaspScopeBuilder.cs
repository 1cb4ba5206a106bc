/*
 * Starts a scope XML document with a haspscope root and serializes it as one string with no line
 * breaks. The Or and And chains inherited from the base add children to it.
 */
using System.IO;
using System.Xml;

namespace Velnonor.Licensing.Sentinel.Builders
{
    internal class HaspScopeBuilder : HaspScopeBuilderBase
    {
        private readonly XmlDocument _document;

        public HaspScopeBuilder()
        {
            _document = new XmlDocument();
            _document.AppendChild(_document.CreateXmlDeclaration("1.0", "UTF-8", null));

            _root = _document.CreateElement("haspscope");
            _document.AppendChild(_root);
            // This is set last, so chains started from this builder call this override of Build.
            _builder = this;
        }

        public override string Build()
        {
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
