/*
 * Reads C2V XML text and looks for a hasp element at /hasp_info/haspscope/hasp. Both methods parse
 * with XmlResolver set to null, so external resources named in the XML are not resolved.
 */
using System.Xml;
namespace Velnonor.Licensing.Logic.Helpers
{
    internal class C2VHelper
    {
        internal static string GetHaspIdFromC2V(string c2vContent)
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(c2vContent);
            XmlNode node = doc.DocumentElement.SelectSingleNode("/hasp_info/haspscope/hasp");
            // A document without that path gives an empty string, not null.
            if (node == null)
                return string.Empty;
            return node.Attributes["id"].Value;
        }

        internal static bool CheckIfC2VHasHaspElement(string c2vContent)
        {
            // Empty content returns false before parsing, because LoadXml would throw on it; a
            // null argument throws here instead.
            if (c2vContent.Equals(string.Empty))
                return false;
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(c2vContent);
            XmlNode node = doc.DocumentElement.SelectSingleNode("/hasp_info/haspscope/hasp");
            return node != null;
        }
    }
}
