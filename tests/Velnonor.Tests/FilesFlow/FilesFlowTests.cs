/*
 * Publishes FileFinished events into a flow runtime built over a files queue and an operations
 * table. The test records the progress, failure and finished events that come back. Each publish
 * waits until the runtime is idle, so every follow-on event has arrived before a test asserts. A
 * test then reads the table and the queue through Snapshot. All files are 100 bytes, which makes
 * the progress percentages below easy to work out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Files.Sdk.Domain;
using Files.Sdk.Flow.Streams;
using Files.Sdk.Flow.Streams.Internal;
using Flow.Reactive.Services;
using Xunit;

namespace Velnonor.Tests.FilesFlow
{
    // Runs the Files flow nanos (020) on the flow runtime stand-in as examples/FilesFlowExample does:
    // operation-1 and operation-2 share "shared", operation-1 also has "own".
    public class FilesFlowTests : IDisposable
    {
        private readonly QueueFile _shared1 = new QueueFile("shared", 100, "operation-1");
        private readonly QueueFile _shared2 = new QueueFile("shared", 100, "operation-2");
        private readonly QueueFile _own = new QueueFile("own", 100, "operation-1");
        private readonly FlowRuntime _runtime;
        private readonly List<object> _events = new List<object>();

        public FilesFlowTests()
        {
            var queue = new FilesQueue(new[] { _shared1, _shared2, _own });
            _runtime = new FlowRuntime(queue, new OperationsTable(queue));
            // The listeners are attached before Start, so events caused by the first publish are
            // captured too.
            _runtime.Listen<OperationProgress>().Subscribe(Add);
            _runtime.Listen<OperationFailure>().Subscribe(Add);
            _runtime.Listen<FileFinished>().Subscribe(Add);
            _runtime.Start(typeof(FilesQueue).Assembly);
        }

        public void Dispose() => _runtime.Dispose();

        /// <summary>
        /// Runtime events can arrive on other threads, so both writes to _events and reads of it
        /// take the lock.
        /// </summary>
        private void Add(object payload) { lock (_events) _events.Add(payload); }

        private T[] Events<T>() { lock (_events) return _events.OfType<T>().ToArray(); }

        private void Publish(FileFinished payload)
        {
            _runtime.Publish(payload);
            // A timeout returns false and fails the test, rather than letting the assertions run
            // before the flow has settled.
            Assert.True(_runtime.WaitIdle(TimeSpan.FromSeconds(5)));
        }

        [Fact]
        public void ProgressListsOnlyTheFilesFinishedSinceTheLastProgress()
        {
            Publish(new FileFinished(_shared1, new FileFinishedResult(null)));
            Publish(new FileFinished(_own, new FileFinishedResult(null)));

            var progress = Events<OperationProgress>().Where(p => p.OperationId == "operation-1").ToArray();
            Assert.Equal(new[] { "shared", "own" }, progress.Select(p => string.Join(",", p.FilesHash)));
            // operation-1 owns two files of 100 each. After "shared" it has 100 of 200 done, which
            // is 50. After "own" it has 200 of 200, which is 100.
            Assert.Equal(new[] { 50.0, 100.0 }, progress.Select(p => p.Progress));
            // operation-2 holds only "shared", so one file finished produces its single progress
            // event.
            Assert.Equal(new[] { "shared" }, Events<OperationProgress>().Single(p => p.OperationId == "operation-2").FilesHash);
        }

        [Fact]
        public void FailureCancelsTheSiblingsReportsEveryOperationSharingTheFileAndIsRecorded()
        {
            Publish(new FileFinished(_shared1, new FileFinishedResult(new FileFinishedError("reset", "Upload", "shared"))));

            // The failed file's hash is also queued for operation-2, so that entry is cancelled.
            // "own" has another hash, so it keeps running even though it is in the same operation.
            Assert.True(_shared2.CancellationToken.IsCancellationRequested);
            Assert.False(_own.CancellationToken.IsCancellationRequested);
            // Each operation that shares the failed hash receives its own failure event. The
            // message comes from the error's first argument.
            Assert.Equal(new[] { "operation-1", "operation-2" }, Events<OperationFailure>().Select(f => f.OperationId));
            Assert.All(Events<OperationFailure>(), f => Assert.Equal("reset", f.Message));
            var operations = _runtime.Snapshot<OperationsTable>();
            Assert.Equal(OperationStatus.Failed, operations.GetData("operation-1").Status);
            Assert.Equal(OperationStatus.Failed, operations.GetData("operation-2").Status);
            Assert.Empty(Events<OperationProgress>());
            // A failed hash is not pruned and stays in the queue.
            Assert.True(_runtime.Snapshot<FilesQueue>().ContainsKey("shared"));
        }

        [Fact]
        public void PrunerRemovesAHashEveryOperationRecordedAndFinishesOneSomeDidNot()
        {
            // Nothing is recorded yet: "own" is operation-1's alone, operation-2 has not recorded "shared".
            _runtime.Publish(new OperationProgress("operation-1", 50, new[] { "shared", "own" }));
            Assert.True(_runtime.WaitIdle(TimeSpan.FromSeconds(5)));

            // "shared" stayed queued and was finished as a success, so operation-2 recorded it too;
            // then every operation had it and it was removed.
            var finished = Events<FileFinished>().Single();
            // The finished event is for operation-1's entry of "shared", the first entry queued
            // under that hash.
            Assert.Same(_shared1, finished.QueueFile);
            Assert.True(finished.Result.IsSuccess);
            Assert.Contains("shared", _runtime.Snapshot<OperationsTable>().GetData("operation-2").FinishedFilesSizeByHash.Keys);
            // Both "shared" and "own" have left the queue: "own" needed only operation-1, and
            // "shared" went once operation-2 had recorded it as well.
            Assert.Empty(_runtime.Snapshot<FilesQueue>());
        }
    }
}
