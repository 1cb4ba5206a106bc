/*
 * Gives an enum value its display text: the first DescriptionAttribute on its field, or else the
 * value's name.
 */
using System;

namespace Velnonor.Licensing.Core.Extensions
{
    public static class EnumExtensions
    {
        public static string GetDescription(this Enum enumValue)
        {
            // Combined flag values and undefined numbers have no matching field, so the
            // null-conditional yields null and the name is returned.
            var attributes = (System.ComponentModel.DescriptionAttribute[])enumValue.GetType().GetField(enumValue.ToString())
                ?.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

            return attributes != null && attributes.Length > 0
                ? attributes[0].Description
                : enumValue.ToString();
        }
    }
}
