using System;
using System.Collections.Generic;
using System.Linq;
using Files.Sdk.Domain;

namespace Files.Sdk.Flow.Streams.Internal
{
    /// <summary>
    /// Table of the operations by id: what each has finished and its status. UpdatedKeys holds the
    /// operations that the last update changed. A clone copies every operation.
    /// </summary>
    public class OperationsTable : ICloneable
    {
        private readonly Dictionary<string, OperationData> _operations;

        /// <summary>One operation per id of the queued files, its size the sum of theirs; all count as updated.</summary>
        public OperationsTable(IEnumerable<QueueFile> files)
        {
            _operations = files.GroupBy(file => file.OperationId)
                .ToDictionary(group => group.Key, group => new OperationData(group.Sum(file => file.Size)));
            UpdatedKeys = _operations.Keys.ToList();
        }

        private OperationsTable(OperationsTable table)
        {
            _operations = table._operations.ToDictionary(operation => operation.Key, operation => new OperationData(operation.Value));
            UpdatedKeys = table.UpdatedKeys;
        }

        public IReadOnlyList<string> UpdatedKeys { get; private set; }

        /// <summary>The operation, or null when the table has none of this id.</summary>
        public OperationData GetData(string operationId)
        {
            return _operations.TryGetValue(operationId, out var operation) ? operation : null;
        }

        /// <summary>
        /// Records the finished file for each operation, with its progress; an operation that has
        /// finished all its bytes is Successfull, unless it failed before.
        /// </summary>
        public void RegisterFileFinishedWithSuccess(IEnumerable<string> operationIds, string hash, long size)
        {
            UpdatedKeys = operationIds.Where(_operations.ContainsKey).ToList();
            foreach (var operation in UpdatedKeys.Select(id => _operations[id]))
            {
                operation.FinishedFilesSizeByHash[hash] = size;
                var finished = operation.FinishedFilesSizeByHash.Values.Sum();
                operation.Progress = operation.Size == 0 ? 100.0 : 100.0 * finished / operation.Size;
                if (operation.Status == OperationStatus.Unknown && finished >= operation.Size)
                {
                    operation.Status = OperationStatus.Successfull;
                }
            }
        }

        /// <summary>Marks each operation Failed with the error of the file.</summary>
        public void RegisterFileFinishedWithFailure(IEnumerable<string> operationIds, QueueFile file, FileFinishedError error)
        {
            UpdatedKeys = operationIds.Where(_operations.ContainsKey).ToList();
            foreach (var operation in UpdatedKeys.Select(id => _operations[id]))
            {
                operation.Status = OperationStatus.Failed;
                operation.Error = error;
            }
        }

        public object Clone()
        {
            return new OperationsTable(this);
        }
    }

    public class OperationData
    {
        public OperationData(long size)
        {
            Size = size;
        }

        internal OperationData(OperationData operation)
        {
            Size = operation.Size;
            Status = operation.Status;
            Progress = operation.Progress;
            Error = operation.Error;
            FinishedFilesSizeByHash = new Dictionary<string, long>(operation.FinishedFilesSizeByHash);
        }

        /// <summary>Bytes of all the operation's files.</summary>
        public long Size { get; }

        public OperationStatus Status { get; set; }

        /// <summary>Percent of the operation's bytes finished.</summary>
        public double Progress { get; set; }

        public FileFinishedError Error { get; set; }

        public Dictionary<string, long> FinishedFilesSizeByHash { get; } = new Dictionary<string, long>();
    }
}
