/*
 * Turns each OperationsTable snapshot into OperationProgress notifications that list only the file
 * hashes finished since the previous snapshot of the same operation. Updated operations with
 * status Unknown or Successfull are read on the thread pool, grouped by id, and compared one
 * snapshot against the next with Scan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Files.Sdk.Flow.Streams;
using Files.Sdk.Flow.Streams.Internal;
using Flow.Reactive.Services;
using Flow.Rx.Extensions;
using Flow.Rx.Extensions.Schedulers;

namespace Files.Sdk.Flow.Nanos
{
    internal class ProgressReporter : QueryNano<OperationsTable>
    {
        private readonly ISchedulerProvider _schedulerProvider;

        public ProgressReporter(ISchedulerProvider schedulerProvider)
        {
            _schedulerProvider = schedulerProvider;
        }

        public override IObservable<Unit> Connect()
        {
            return Query
                .ObserveOn(_schedulerProvider.ThreadPool)
                .Select(operations =>
                {
                    return operations.UpdatedKeys
                        .Select(operationId => (operationId, operations.GetData(operationId)))
                        .Where(payload => payload.Item2 != null && (payload.Item2.Status == OperationStatus.Unknown || payload.Item2.Status == OperationStatus.Successfull))
                        .Select(payload => (payload.operationId, NewFiles: new List<string>(), Files: payload.Item2.FinishedFilesSizeByHash.Keys.ToList(), payload.Item2.Progress))
                        .ToList();
                })
                .SelectMany(operations => operations)
                .GroupBy(operation => operation.operationId)
                // To get only updated files :
                //
                // we determine the new updated files by comparing "current.Files" and "previous.Files"
                .SelectMany(grp =>
                {
                    // Scan has no seed, so an operation's first snapshot passes through with its
                    // empty NewFiles and is dropped by the Where below; later snapshots carry the
                    // difference. Example: Files [a] followed by [a, b] gives NewFiles [b].
                    return grp.Scan((previous, current) =>
                    {
                        var newFileHashes = current.Files.Except(previous.Files).ToList();
                        return (current.operationId, newFileHashes, current.Files, current.Progress);
                    });
                })
                .Where(updatedOperation => updatedOperation.NewFiles.Any())
                .Notify(this, updatedOperation => new OperationProgress(
                    updatedOperation.operationId,
                    updatedOperation.Progress,
                    updatedOperation.NewFiles
                ));
        }
    }
}
