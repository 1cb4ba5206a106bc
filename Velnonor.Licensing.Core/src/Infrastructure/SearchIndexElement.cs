/*
 * Marked obsolete. It pairs a display name with an Action to run and an IndexType.
 */
using System;

namespace Velnonor.Licensing.Core.Infrastructure
{
    [Obsolete]
    public class SearchIndexElement
    {
        public string Name { get; set; }

        public Action Action { get; set; }

        public IndexType IndexType { get; set; }
    }
}
