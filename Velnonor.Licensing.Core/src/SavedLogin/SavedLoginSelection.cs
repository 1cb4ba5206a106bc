/*
 * Saved choice keyed by a Guid, recording the selected product id, SelectedHaspId and the query it
 * came from.
 */
using System;

namespace Velnonor.Licensing.Core.SavedLogin
{
    public class SavedLoginSelection
    {
        public Guid Id { get; set; }

        public int SelectedProductId { get; set; }

        public string SelectedHaspId { get; set; }

        public SavedLoginQuery LoginQuery { get; set; }
    }
}
