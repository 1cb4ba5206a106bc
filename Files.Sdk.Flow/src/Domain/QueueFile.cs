using System.Threading;

namespace Files.Sdk.Domain
{
    /// <summary>
    /// One queued transfer of a file for one operation. Operations that share a file each have an
    /// entry with the same hash; cancelling the entry stops its transfer.
    /// </summary>
    public class QueueFile
    {
        public QueueFile(string hash, long size, string operationId)
        {
            Hash = hash;
            Size = size;
            OperationId = operationId;
        }

        public string Hash { get; }

        public long Size { get; }

        public string OperationId { get; }

        public CancellationTokenSource CancellationToken { get; } = new CancellationTokenSource();
    }
}
