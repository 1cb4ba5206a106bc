/*
 * Converts the XML products of one host key into LicenseProduct objects. It keeps each product's
 * id and name and each feature's id, and passes false as the third LicenseProduct argument.
 */
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Sentinel.Model;
using System.Collections.Generic;

namespace Velnonor.Licensing.Sentinel.Infrastructure
{
    public static class ProductDiscovererHelper
    {
        /// <summary>
        /// A null key yields an empty list rather than an exception.
        /// </summary>
        public static List<LicenseProduct> GetProductsFromHostKey(XmlHostKey hostKey)
        {
            List<LicenseProduct> products = new List<LicenseProduct>();

            if (hostKey == null)
            {
                return products;
            }

            foreach (XmlProduct product in hostKey.Product)
            {
                products.Add(GetLicenseProductFromXmlProduct(product));
            }

            return products;
        }

        public static LicenseProduct GetLicenseProductFromXmlProduct(XmlProduct product)
        {
            List<LicenseFeature> licenseFeaturesFromXmlFeatures = GetLicenseFeaturesFromXmlFeatures(product.Features);

            return new LicenseProduct(product.Id, product.Name, false, licenseFeaturesFromXmlFeatures);
        }

        private static List<LicenseFeature> GetLicenseFeaturesFromXmlFeatures(List<XmlFeature> productFeatures)
        {
            List<LicenseFeature> list = new List<LicenseFeature>();
            foreach (XmlFeature feature in productFeatures)
            {
                list.Add(GetLicenseFeatureFromXmlLicense(feature));
            }

            return list;
        }

        /// <summary>
        /// Only the id crosses over; the XML feature's lock state, license type and start time are
        /// not carried.
        /// </summary>
        private static LicenseFeature GetLicenseFeatureFromXmlLicense(XmlFeature feature)
        {
            return new LicenseFeature(feature.Id);
        }
    }
}
