using Velnonor.Licensing.Sentinel.Model;
using System;
using System.Linq;

namespace Velnonor.Licensing.Sentinel.Helpers
{
    public static class ListFilterHelper
    {
        /// <summary>
        /// Quita de cada producto las features que no pasan la condición; los productos, claves y
        /// hosts vacíos quedan para CleanEmptyHosts
        /// </summary>
        public static void ApplyFilterToFeatures(this XmlHaspInfo haspInfo, Func<XmlFeature, bool> predicate)
        {
            foreach (var product in haspInfo.Hosts.SelectMany(host => host.HostKeys).SelectMany(hostKey => hostKey.Product))
            {
                product.Features.RemoveAll(feature => !predicate(feature));
            }
        }

        public static bool FeatureIsLocked(XmlFeature feature)
        {
            return feature.Locked;
        }

        public static bool FeatureIsUnlockedPredicate(XmlFeature feature)
        {
            return !feature.Locked;
        }

        /// <summary>
        /// Id of the key holding the most products (the first one on a tie); null when there is no key.
        /// </summary>
        public static string GetKeyIdWithMostProducts(XmlHaspInfo haspInfo)
        {
            return haspInfo.Hosts.SelectMany(host => host.HostKeys)
                .OrderByDescending(hostKey => hostKey.Product.Count)
                .FirstOrDefault()?.Id;
        }

        public static XmlHostKey GetHostKeyById(XmlHaspInfo haspInfo, string keyId)
        {
            return haspInfo.Hosts.SelectMany(host => host.HostKeys).FirstOrDefault(hostKey => hostKey.Id == keyId);
        }

        /// <summary>
        /// Aplica una condición de filtro a los productos listados. Luego limpia los hosts vacíos
        /// </summary>
        /// <param name="haspInfo">Info de protección</param>
        /// <param name="predicate">Función delegada que se aplica a cada producto del listado</param>
        public static void ApplyFilterToProducts(this XmlHaspInfo haspInfo, Func<XmlProduct, bool> predicate)
        {
            // Loops run backwards so RemoveAt does not shift the items still to be visited.
            for (var indexHost = haspInfo.Hosts.Count - 1; indexHost >= 0; indexHost--)
            {
                var host = haspInfo.Hosts[indexHost];
                for (int indexHostKey = host.HostKeys.Count - 1; indexHostKey >= 0; indexHostKey--)
                {
                    var hostKey = host.HostKeys[indexHostKey];
                    for (int indexProduct = hostKey.Product.Count - 1; indexProduct >= 0; indexProduct--)
                    {
                        var product = hostKey.Product[indexProduct];

                        // Si el producto no pasa la condición de filtro, quitarlo
                        if (predicate(product) == false)
                        {
                            hostKey.Product.RemoveAt(indexProduct);
                        }
                    }
                }
            }

            // Removing products can leave host keys and hosts empty, so they are cleaned
            // afterwards.
            CleanEmptyHosts(haspInfo);
        }

        /// <summary>
        /// Limpia los hosts que hayan quedado vacíos (sin productos) de la info de protección
        /// </summary>
        /// <param name="haspInfo">Info de protección</param>
        public static void CleanEmptyHosts(this XmlHaspInfo haspInfo)
        {
            // Limpiar productos de variantes vacíos
            for (var indexHost = haspInfo.Hosts.Count - 1; indexHost >= 0; indexHost--)
            {
                var host = haspInfo.Hosts[indexHost];
                for (int indexHostKey = host.HostKeys.Count - 1; indexHostKey >= 0; indexHostKey--)
                {
                    var hostKey = host.HostKeys[indexHostKey];
                    for (int indexProduct = hostKey.Product.Count - 1; indexProduct >= 0; indexProduct--)
                    {
                        // Products are removed first, then empty host keys, then empty hosts, so
                        // one pass clears every level.
                        if (hostKey.Product[indexProduct].Features.Any() == false)
                        {
                            hostKey.Product.RemoveAt(indexProduct);
                        }
                    }

                    // Si no quedan productos para la variante, quitar la variante
                    if (hostKey.Product.Any() == false)
                    {
                        host.HostKeys.RemoveAt(indexHostKey);
                    }
                }

                // Si no quedan hosts que añadir, quitar el host
                if (host.HostKeys.Any() == false)
                {
                    haspInfo.Hosts.RemoveAt(indexHost);
                }
            }
        }
    }
}
