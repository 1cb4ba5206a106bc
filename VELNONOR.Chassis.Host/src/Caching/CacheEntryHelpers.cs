/*
 * Estimates how many bytes a cached response or a set of vary-by rules takes, so the memory cache
 * can charge each entry a size. Strings count two bytes per character. Header values and rule
 * lists are summed through EstimateStringValuesSize, and a null input weighs zero.
 */
using VELNONOR.Chassis.Host.Caching.Entities;

namespace VELNONOR.Chassis.Host.Caching;

internal static class CacheEntryHelpers 
{
    internal static long EstimateCachedResponseSize(CachedResponse? cachedResponse)
    {
        if (cachedResponse == null)
        {
            return 0;
        }

        // The 4 is a fixed base, so a response with no headers and no body still weighs 4.
        long size = 4;
        if (cachedResponse.Headers != null)
        {
            foreach (var item in cachedResponse.Headers)
            {
                size += item.Key.Length * sizeof(char);
                size += EstimateStringValuesSize(item.Value);
            }
        }

        if (cachedResponse.Body != null)
        {
            // Body.Length is added as it is, without the two-byte factor used for strings.
            size += cachedResponse.Body.Length;
        }

        return size;
    }

    internal static long EstimateCachedVaryByRulesSize(CachedVaryByRules? cachedVaryByRules)
    {
        if (cachedVaryByRules == null)
        {
            return 0;
        }
        long size = 0;
        if(!string.IsNullOrEmpty(cachedVaryByRules.VaryByKeyPrefix))
        {
            size = cachedVaryByRules.VaryByKeyPrefix.Length * sizeof(char);
        }
        size += EstimateStringValuesSize(cachedVaryByRules.Headers);
        size += EstimateStringValuesSize(cachedVaryByRules.QueryKeys);

        return size;
    }

    internal static long EstimateStringValuesSize(Microsoft.Extensions.Primitives.StringValues stringValues)
    {
        long size = 0;
        for (var i = 0; i < stringValues.Count; i++)
        {
            var stringValue = stringValues[i];
            // Null or empty items add nothing, e.g. values {"ab", null, "xyz"} give (2 + 3) * 2 =
            // 10.
            if (!string.IsNullOrEmpty(stringValue))
            {
                size += stringValue.Length * sizeof(char);
            }
        }
        return size;
    }
}
