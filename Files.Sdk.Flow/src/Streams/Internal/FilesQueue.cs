using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Files.Sdk.Domain;

namespace Files.Sdk.Flow.Streams.Internal
{
    /// <summary>
    /// Table of the queued files by hash: every entry of a hash, one per operation that shares the file.
    /// A clone has its own lists of the same entries.
    /// </summary>
    public class FilesQueue : IEnumerable<QueueFile>, ICloneable
    {
        private readonly Dictionary<string, List<QueueFile>> _files;

        public FilesQueue(IEnumerable<QueueFile> files)
        {
            _files = files.GroupBy(file => file.Hash).ToDictionary(group => group.Key, group => group.ToList());
        }

        /// <summary>The entries of the hash, or null when the hash is not queued.</summary>
        public IReadOnlyList<QueueFile> GetData(string hash)
        {
            return TryGetData(hash, out var files) ? files : null;
        }

        public bool TryGetData(string hash, out IReadOnlyList<QueueFile> files)
        {
            var found = _files.TryGetValue(hash, out var entries);
            files = entries;
            return found;
        }

        public bool ContainsKey(string hash)
        {
            return _files.ContainsKey(hash);
        }

        public bool Remove(string hash)
        {
            return _files.Remove(hash);
        }

        public object Clone()
        {
            return new FilesQueue(this);
        }

        public IEnumerator<QueueFile> GetEnumerator()
        {
            return _files.Values.SelectMany(files => files).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
