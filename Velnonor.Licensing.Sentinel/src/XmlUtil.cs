/*
 * Turns XML text into objects with XmlSerializer, mainly into XmlHaspInfo.
 */
using Velnonor.Licensing.Logging;
using Velnonor.Licensing.Sentinel.Model;
using System;
using System.IO;
using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel
{
    public static class XmlUtil
    {
        public static XmlHaspInfo GetHaspInfo(string xmlText)
        {
            return Deserialize<XmlHaspInfo>(xmlText);
        }

        /// <summary>
        /// Null or empty input yields a new T instead of default. Any deserialization failure is
        /// logged and returns default(T), which is null for reference types, so GetHaspInfo can
        /// return null.
        /// </summary>
        public static T Deserialize<T>(string xmlText) where T : new()
        {
            if (string.IsNullOrEmpty(xmlText))
            {
                return new T();
            }
            try
            {
                var serializer = new XmlSerializer(typeof(T));

                using (TextReader reader = new StringReader(xmlText))
                {
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                Log.For(typeof(XmlUtil)).Error(ex, string.Empty);
                return default(T);
            }
        }
    }
}
