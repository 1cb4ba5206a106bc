/*
 * A DescriptionAttribute whose text is looked up by key in a resource set for the current UI
 * culture each time Description is read, so EnumExtensions.GetDescription returns localized text
 * for enum fields that carry it.
 */
using System;
using System.ComponentModel;
using System.Resources;

namespace Velnonor.Licensing.Core.Extensions
{
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly string _resourceKey;
        private readonly ResourceManager _resource;

        public LocalizedDescriptionAttribute(string resourceKey, Type resourceType)
        {
            _resource = new ResourceManager(resourceType);
            _resourceKey = resourceKey;
        }

        public override string Description
        {
            get
            {
                string displayName = _resource.GetString(_resourceKey);

                // A missing or empty resource shows the key in double brackets, e.g. key "Trial"
                // gives "[[Trial]]".
                return string.IsNullOrEmpty(displayName)
                    ? string.Format("[[{0}]]", _resourceKey)
                    : displayName;
            }
        }
    }
}
