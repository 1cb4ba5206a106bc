/*
 * Reacts to each FileFinished event together with the current FilesQueue, working on the
 * thread-pool scheduler. It looks up every queue entry stored under the finished file's hash.
 * Events whose result was canceled, or whose hash has no entry, are dropped. On failure it cancels
 * the tokens of those entries. The entries are then reduced to their operation ids. For a failure,
 * an OperationFailure is sent for each id first, and only after that is the outcome recorded in
 * the OperationsTable.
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
    internal class FinishedProcessor : EventListenerNano<FileFinished>
    {
        private readonly ISchedulerProvider _schedulerProvider;

        public FinishedProcessor(ISchedulerProvider schedulerProvider)
        {
            _schedulerProvider = schedulerProvider;
        }

        public override IObservable<Unit> Connect()
        {
            return ListenAndQuery<FilesQueue>()
                .ObserveOn(_schedulerProvider.ThreadPool)
                .Select(payload =>
                {
                    // Pairs the event with the queue entries stored under the file's hash. Several
                    // operations can share one file, so there may be more than one entry; the next
                    // filter treats a null lookup as no entry.
                    return (payload.Item1, payload.Item2.GetData(payload.Item1.QueueFile.Hash));
                })
                .Where(payload =>
                {
                    // Canceled results and hashes no longer queued end here, so no failure is sent
                    // and the table is not updated for them.
                    return !payload.Item1.Result.IsCanceled && payload.Item2 != null;
                })
                .Do(payload =>
                {
                    if (payload.Item1.Result.IsSuccess)
                    {
                        return;
                    }

                    foreach (var queueFile in payload.Item2)
                    {
                        // Tokens that are already canceled are skipped, so a token is not canceled
                        // a second time here.
                        if (queueFile.CancellationToken.IsCancellationRequested)
                        {
                            continue;
                        }
                        queueFile.CancellationToken.Cancel();
                    }
                })
                .Select(payload =>
                {
                    // Only the ids of the operations sharing the file are needed downstream. The
                    // projection is lazy and reads the entries again each time it is enumerated.
                    return (payload.Item1, payload.Item2.Select(f => f.OperationId));
                })
                .MergeSelect(fileFinishedPayload =>
                {
                    // Concat makes the table update wait until every failure notification has
                    // completed. On success, a single Unit lets the sequence go straight to the
                    // update.
                    return Observable.Concat(
                            // when the file operations were succeed
                            fileFinishedPayload.Item1.Result.IsSuccess ? Observable.Return(Unit.Default) : SendErrorMessagesForRelatedOperations(fileFinishedPayload),

                            // save progress updates on our in-memory data structure
                            // in background.
                            Observable.Return(fileFinishedPayload).Update<(FileFinished, IEnumerable<string>), OperationsTable>(this, (payload, operationsTable) =>
                            {
                                // save snapshot
                                if (payload.Item1.Result.IsSuccess)
                                {
                                    // A success records the file's hash and size against each
                                    // related operation id.
                                    operationsTable.RegisterFileFinishedWithSuccess(payload.Item2, payload.Item1.QueueFile.Hash, payload.Item1.QueueFile.Size);
                                }
                                else
                                {
                                    // A failure records the whole queue file and the result's
                                    // error against the same ids.
                                    operationsTable.RegisterFileFinishedWithFailure(payload.Item2, payload.Item1.QueueFile, payload.Item1.Result.Error);
                                }
                            })
                        )
                        ;
                });
        }

        /// <summary>
        /// Fans one failed file out into one (operationId, Error) pair per related operation. For
        /// each pair it sends an OperationFailure built from the error's message, failure and
        /// context; the last argument is passed as null.
        /// </summary>
        private IObservable<Unit> SendErrorMessagesForRelatedOperations((FileFinished, IEnumerable<string>) fileFinishedPayload)
        {
            return Observable.Return(fileFinishedPayload)
                .SelectMany(payload => payload.Item2.Select(operationId => (operationId, payload.Item1.Result.Error)))
                .Notify(this, operationFileFinishedPayload => new OperationFailure(
                    operationFileFinishedPayload.Error.Message,
                    operationFileFinishedPayload.Error.Failure,
                    operationFileFinishedPayload.Error.Context,
                    operationFileFinishedPayload.operationId,
                    null
                ));
        }
    }
}
