/*
 * Decides, on each OperationProgress event, whether the files it reports can leave the FilesQueue.
 * For every reported hash still queued, it finds the other operations waiting on the same file and
 * checks them against the OperationsTable. If any of them has not recorded the hash as finished, a
 * FileFinished event is sent for the file so that FinishedProcessor registers it for those
 * operations. Otherwise the hash is removed from the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Files.Sdk.Domain;
using Files.Sdk.Flow.Streams;
using Files.Sdk.Flow.Streams.Internal;
using Flow.Reactive.Services;
using Flow.Rx.Extensions;
using Flow.Rx.Extensions.Schedulers;

namespace Files.Sdk.Flow.Nanos
{
    internal class ProgressFilesPruner : EventListenerNano<OperationProgress>
    {
        private readonly ISchedulerProvider _schedulerProvider;

        public ProgressFilesPruner(ISchedulerProvider schedulerProvider)
        {
            _schedulerProvider = schedulerProvider;
        }

        public override IObservable<Unit> Connect()
        {
            return ListenAndQuery<FilesQueue>()
                .ObserveOn(_schedulerProvider.ThreadPool)
                .Select(GetOperationsRelatedToFile)
                .SelectMany(payload => payload)
                .AndQuery<(QueueFile, IEnumerable<string>), OperationsTable>(this)
                .Select(payload => (payload.Item1.Item1, AreOperationsInconsistent(payload).Any(x => x)))
                .MergeSelect(payload => payload.Item2 ? SendNotificationToFixOperationInconsistent(payload) : PruneFile(payload));
        }

        private IObservable<Unit> PruneFile((QueueFile, bool) payload)
        {
            return Observable.Return<string>(payload.Item1.Hash)
                .Update<string, FilesQueue>(this, (terminatedFileHash, filesQueue) =>
                {
                    // Now we have to clear the files queue ;)
                    if (filesQueue.ContainsKey(terminatedFileHash))
                    {
                        filesQueue.Remove(terminatedFileHash);
                    }
                });
        }

        private IObservable<Unit> SendNotificationToFixOperationInconsistent((QueueFile, bool) payload)
        {
            /*
             * there is no risk to be here anymore because of the successful queue :)
             * so we are going to finish the file (into the end)
             * so fix this inconsistent behavior. yay
             */
            return Observable.Return<QueueFile>(payload.Item1).Notify(
                this,
                (file) => new FileFinished(file, new FileFinishedResult(null))
            );
        }

        private static IEnumerable<(QueueFile, IEnumerable<string>)> GetOperationsRelatedToFile((OperationProgress, FilesQueue) payload)
        {
            return
                payload.Item1.FilesHash.Select(hash =>
                    {
                        // Hashes that are not in the queue yield a null pair, which the Where
                        // below removes.
                        if (!payload.Item2.TryGetData(hash, out var operations))
                        {
                            return ((QueueFile) null, (IEnumerable<string>) null);
                        }

                        // The first entry supplies the QueueFile. The reporting operation's own id
                        // is left out of the ids to check.
                        return (
                            operations.First(),
                            operations.Select(op => op.OperationId).Where(id => id != payload.Item1.OperationId)
                        );
                    })
                    .Where(fileTuple => fileTuple.Item1 != null)
                    .ToList();
        }

        /// <summary>
        /// Yields true for each other operation that is in the table but has no finished size for
        /// the file's hash; ids without a table entry are ignored.
        /// </summary>
        private static IEnumerable<bool> AreOperationsInconsistent(((QueueFile, IEnumerable<string>), OperationsTable) payload)
        {
            return payload.Item1.Item2
                .Select(opId => payload.Item2.GetData(opId))
                .Where(op => op != null)
                .Select(op => op.FinishedFilesSizeByHash.Keys.All(k => k != payload.Item1.Item1.Hash))
                .ToList();
        }
    }
}
