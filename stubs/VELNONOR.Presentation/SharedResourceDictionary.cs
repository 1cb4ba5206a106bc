// Stand-in for VELNONOR.Presentation.SharedResourceDictionary (the maker's WPF control library, not
// served): a resource dictionary that loads each Source once and shares it between its users.
using System;
using System.Collections.Generic;
using System.Windows;

namespace VELNONOR.Presentation
{
    public class SharedResourceDictionary : ResourceDictionary
    {
        /// <summary>
        /// The dictionaries loaded so far, by source.
        /// </summary>
        public static Dictionary<Uri, ResourceDictionary> SharedDictionaries { get; } = new Dictionary<Uri, ResourceDictionary>();

        public new Uri Source
        {
            get => base.Source;
            set
            {
                if (SharedDictionaries.TryGetValue(value, out var shared)) {
                    MergedDictionaries.Add(shared);
                }
                else {
                    base.Source = value;
                    SharedDictionaries.Add(value, this);
                }
            }
        }
    }
}
