/*
 * Mutable description of a product inside a license, with its parent, detach limit, commuter flag,
 * free seats and features.
 */
using System.Collections.Generic;

namespace Velnonor.Licensing.Core.Model
{
    public class LicenseProductModel
    {
        private string _parentHostName;

        public int Id { get; set; }

        public string Name { get; set; }

        public int MaxDetachDays { get; set; }

        public bool IsCommuter { get; set; }

        public string ParentId { get; set; }

        public string ParentHostName
        {
            get => _parentHostName;
            // A null assignment is stored as "offline", so a set value never reads back null.
            // Before any assignment the field is still null.
            set => _parentHostName = value ?? "offline";
        }

        public int SeatsFree { get; set; } = 0;

        public IEnumerable<LicenseFeatureModel> Features { get; set; }
    }
}
