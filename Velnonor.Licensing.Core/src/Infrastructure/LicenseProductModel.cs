/*
 * Describes one product inside a license, with detach limits, commuter flag, parent link, free
 * seats, login state and its feature list.
 */
using System.Collections.Generic;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class LicenseProductModel
    {
        /// <summary>
        /// Starts as null. The setter is the only place that substitutes "offline".
        /// </summary>
        private string _parentHostName;

        public int Id { get; set; }

        public string Name { get; set; }

        public int MaxDetachDays { get; set; }

        public bool IsCommuter { get; set; }

        public string ParentId { get; set; }

        public string ParentHostName
        {
            get => _parentHostName;
            // Assigning null stores "offline", but a fresh instance whose setter was never called
            // still returns null.
            set => _parentHostName = value ?? "offline";
        }

        public int SeatsFree { get; set; }

        public IEnumerable<LicenseFeatureModel> Features { get; set; }

        public bool IsLoggedIn { get; set; }
    }
}
