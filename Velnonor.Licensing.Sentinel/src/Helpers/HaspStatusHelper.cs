/*
 * Turns a HASP status into readable text by looking up a resource string keyed by the status's
 * integer value, for example HASPSTATUS_0.
 */
using Aladdin.HASP;
using Velnonor.Licensing.Sentinel.Properties;
using System;
using System.Resources;
using System.Text;

namespace Velnonor.Licensing.Sentinel.Helpers
{
    public static class HaspStatusHelper
    {
        public static string GetDescription(this HaspStatus haspStatus)
        {
            var key = $"HASPSTATUS_{Convert.ToInt32(haspStatus)}";

            return Resources.ResourceManager.GetString(key);
        }
    }
}
