// Example: runs the Files flow nanos (020) on the flow runtime stand-in (stubs/Flow.Reactive) over a
// queue where two operations share one file, and prints the events the nanos publish.
using System;
using System.Linq;
using Files.Sdk.Domain;
using Files.Sdk.Flow.Streams;
using Files.Sdk.Flow.Streams.Internal;
using Flow.Reactive.Services;

namespace FilesFlowExample
{
    public static class Program
    {
        public static void Main()
        {
            // The first two entries share one hash under two operation ids, and the third has a
            // hash only operation-3 holds.
            var shared1 = new QueueFile("hash-shared", 300, "operation-1");
            var shared2 = new QueueFile("hash-shared", 300, "operation-2");
            var own = new QueueFile("hash-own", 100, "operation-3");
            var queue = new FilesQueue(new[] { shared1, shared2, own });
            // The operations table is built over the same queue the runtime gets, and the using
            // disposes the runtime when Main returns.
            using var runtime = new FlowRuntime(queue, new OperationsTable(queue));
            // Both listeners subscribe before Start and before any Publish.
            runtime.Listen<OperationProgress>().Subscribe(progress =>
                Console.WriteLine($"progress {progress.OperationId}: {progress.Progress:0}%, new files {string.Join(", ", progress.FilesHash)}"));
            runtime.Listen<OperationFailure>().Subscribe(failure =>
                Console.WriteLine($"failure {failure.OperationId}: {failure.Message} ({failure.Failure}, {failure.Context})"));
            runtime.Start(typeof(FilesQueue).Assembly);

            Console.WriteLine("hash-own finished for operation-3");
            // A result with a null error stands for a file that finished without failing, unlike
            // the error-carrying result published below.
            runtime.Publish(new FileFinished(own, new FileFinishedResult(null)));
            // Each Publish is followed by WaitIdle, bounded at five seconds, before the next
            // heading line is printed.
            runtime.WaitIdle(TimeSpan.FromSeconds(5));

            Console.WriteLine("hash-shared failed for operation-1");
            runtime.Publish(new FileFinished(shared1, new FileFinishedResult(new FileFinishedError("connection reset", "Upload", "hash-shared"))));
            runtime.WaitIdle(TimeSpan.FromSeconds(5));

            // Each file left in the queue is listed by hash and operation, marked when its
            // cancellation token was cancelled; an empty snapshot prints "nothing".
            var left = runtime.Snapshot<FilesQueue>();
            Console.WriteLine("left in the queue: " + (left.Any()
                ? string.Join(", ", left.Select(file => $"{file.Hash} of {file.OperationId}{(file.CancellationToken.IsCancellationRequested ? " (cancelled)" : "")}"))
                : "nothing"));
        }
    }
}
