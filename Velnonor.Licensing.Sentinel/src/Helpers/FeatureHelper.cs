using Velnonor.Licensing.Models;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Sentinel.Model;
using System.Collections.Generic;
using System.Linq;

namespace Velnonor.Licensing.Sentinel.Helpers
{
    internal static class FeatureHelper
    {
        /// <summary>
        /// True when the id falls inside MinId..MaxId; the second clause only covers the case where
        /// all three ids are equal.
        /// </summary>
        internal static bool ContainsFeatureId(this LicenseFeature feature, int featureId)
        {
            return (featureId >= feature.MinId && featureId <= feature.MaxId)
                || (featureId == feature.Id && featureId == feature.MinId && featureId == feature.MaxId);
        }

        /**
         * Comprueba el estado de las features para calcular el login status
         * */
        internal static LoggedInResult FeaturesLoginState(IEnumerable<LoggedInFeature> loggedInFeatures, IEnumerable<LicenseFeature> features)
        {
            // A requested feature counts as held if any signed-in feature id falls within its
            // range; the rest are returned as missing.
            var loggedInLicenseFeatures = features.Where(feature => loggedInFeatures.Any(loggedInFeature => feature.ContainsFeatureId(loggedInFeature.FeatureId)));
            return new LoggedInResult(loggedInLicenseFeatures, features.Except(loggedInLicenseFeatures));
        }

        internal static LicenseStatus GetLicenseStatus(XmlFeature feature, bool forceLogin)
        {
            // A locked feature is always accepted, before expiry or start time are checked.
            if (feature.Locked)
            {
                return LicenseStatus.Valid;
            }

            if (feature.Expired)
            {
                return LicenseStatus.InvalidExpired;
            }

            if (feature.Usable) // Puede arrancarse
            {
                //no tiene fecha de inicio creada
                if (!int.TryParse(feature.TimeStart, out _))
                {
                    // sólo mostramos el error si no estamos forzando el login. Esto permite que arranquen los licenciamientos con apertura de candado y logueo
                    if (!forceLogin)
                        return LicenseStatus.InvalidNotStarted;
                }

            }

            return LicenseStatus.Valid;
        }

        /// <summary>
        /// Determina si un producto contiene todas las features indicadas
        /// </summary>
        /// <param name="product">Producto</param>
        /// <param name="features">Features que se buscan</param>
        /// <returns>true si el producto contiene todas las features indicadas</returns>
        internal static bool ProductContainsAllFeatures(XmlProduct product, IEnumerable<LicenseFeature> features)
        {
            return features.All(feature =>
                        product.Features.Any(x => feature.ContainsFeatureId(x.Id)));
        }

        /// <summary>
        /// Determina si un producto no es un trial caducado
        /// En principio bastaría con comprobar si es trial. Pero esto aplica a todos los productos de golpe...
        /// </summary>
        /// <param name="product">Producto</param>
        /// <returns>true if product is not an expired trial</returns>
        internal static bool ProductIsNotExpiredTrial(XmlProduct product)
        {
            // Only products holding feature 999 are checked; such a product is rejected only when
            // all of its features have expired.
            if (product.Features.Any(f => f.Id == 999))
            {
                return !product.Features.All(f => f.Expired);
            }

            return true;
        }
    }
}
