/*
 * Description attribute that reads its text from a resource type at the time of each read, instead
 * of holding a fixed string.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Text;

namespace Velnonor.Licensing.Core.Infrastructure
{
    [Obsolete]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly string _resourceKey;
        private readonly ResourceManager _resource;

        public LocalizedDescriptionAttribute(string resourceKey, Type resourceType)
        {
            // ResourceManager(Type) looks up the resources tied to resourceType.
            _resource = new ResourceManager(resourceType);
            _resourceKey = resourceKey;
        }

        public override string Description
        {
            get
            {
                // GetString is called on every read and uses the current UI culture. A key of
                // "Title" with no resource text yields "[[Title]]", so missing entries stand out
                // on screen.
                var displayName = _resource.GetString(_resourceKey);
                return string.IsNullOrEmpty(displayName) ? $"[[{_resourceKey}]]" : displayName;
            }
        }
    }
}
