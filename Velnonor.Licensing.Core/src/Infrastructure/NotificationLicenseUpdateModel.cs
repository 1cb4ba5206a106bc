/*
 * Lists how a license changed, split into products added, updated and removed, with a flag telling
 * whether each list has entries.
 */
using System.Collections.Generic;
using System.Linq;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class NotificationLicenseUpdateModel
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public bool IsRehostable { get; set; }
        public List<NotificationLicenseProductModel> ProductsAdded { get; set; }
        public List<NotificationLicenseProductModel> ProductsUpdated { get; set; }
        public List<NotificationLicenseProductModel> ProductsRemoved { get; set; }

        public bool IsProductsAddedNotEmpty
        {
            get
            {
                // Any() is called directly on the list. Each list must be assigned before its flag
                // is read, because a null list throws ArgumentNullException.
                return ProductsAdded.Any();
            }
        }

        public bool IsProductsUpdatedNotEmpty
        {
            get
            {
                return ProductsUpdated.Any();
            }
        }

        public bool IsProductsRemovedNotEmpty
        {
            get
            {
                return ProductsRemoved.Any();
            }
        }
    }
}
