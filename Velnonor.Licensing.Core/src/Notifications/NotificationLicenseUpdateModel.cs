/*
 * Lists a license's added, updated and removed products for an update notification, with emptiness
 * checks for each list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velnonor.Licensing.Core.Notifications
{
    public class NotificationLicenseUpdateModel
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public bool IsRehostable { get; set; }
        public List<NotificationLicenseProductModel> ProductsAdded { get; set; }
        public List<NotificationLicenseProductModel> ProductsUpdated { get; set; }
        public List<NotificationLicenseProductModel> ProductsRemoved { get; set; }
        /// <summary>
        /// Each check calls Any on its list, so the list must be assigned. A null list makes Any
        /// throw ArgumentNullException.
        /// </summary>
        public bool IsProductsAddedNotEmpty => ProductsAdded.Any();

        public bool IsProductsUpdatedNotEmpty => ProductsUpdated.Any();

        public bool IsProductsRemovedNotEmpty => ProductsRemoved.Any();
    }
}
