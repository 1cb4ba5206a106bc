/*
 * A single named setting: string name and value plus a LicensingSettingType tag.
 */
using System;

namespace Velnonor.Licensing.Core.LicensingSettings
{
    public class LicensingSetting
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public LicensingSettingType Type { get; set; }
    }
}
