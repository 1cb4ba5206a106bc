using System;
using System.Collections.Generic;
using System.Linq;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    /// <summary>
    /// Set-style checks on lists that ignore duplicates and order.
    /// </summary>
    public class ListHelper<T>
    {
        /// <summary>
        /// Determines whether list A contains all the elements of list B. Test
        /// for equality is performed using the default equality comparer for T
        /// </summary>
        /// <param name="A">List to be searched for containment</param>
        /// <param name="B">List to be tested for containment</param>
        /// <returns>True if items of B are contained in A</returns>
        public static Boolean ContainsAllItems(List<T> A, List<T> B)
        {
            // Except works on distinct values, so repeated items in B count once, and an empty B
            // returns true.
            return !B.Except(A).Any();
        }

        /// <summary>
        /// Determines whether the list B contains any items from the list A. Test
        /// for equality is performed using the default equality comparer for T
        /// </summary>
        /// <param name="A">List to be tested for containment</param>
        /// <param name="B">List to be searched for containment</param>
        /// <returns>True if at least one item of A is contained in B</returns>
        public static bool ContainsItems(List<T> A, List<T> B)
        {
            // Returns false if either list is empty; which list is passed first does not change
            // the result.
            return A.Intersect(B).Any();
        }
    }
}
