/*
 * Search contract that returns index elements for a term, along with an index type enum. Both are
 * marked obsolete.
 */
using System.Collections.Generic;
using Velnonor.Licensing.Models;

namespace Velnonor.Licensing.Core.Infrastructure
{
    [System.Obsolete]
    public interface ISearchManager
    {
        IEnumerable<SearchIndexElement> Search(string term);
    }

    [System.Obsolete]
    public enum IndexType { Product, Container }
}
