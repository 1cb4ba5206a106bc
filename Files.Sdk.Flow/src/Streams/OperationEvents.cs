using System;
using System.Collections.Generic;

namespace Files.Sdk.Flow.Streams
{
    /// <summary>Event: an operation's progress (percent) and the files it finished since its last progress.</summary>
    public class OperationProgress
    {
        public OperationProgress(string operationId, double progress, IReadOnlyList<string> filesHash)
        {
            OperationId = operationId;
            Progress = progress;
            FilesHash = filesHash;
        }

        public string OperationId { get; }

        public double Progress { get; }

        public IReadOnlyList<string> FilesHash { get; }
    }

    /// <summary>Event: an operation failed, with the error of the file that failed it.</summary>
    public class OperationFailure
    {
        public OperationFailure(string message, string failure, string context, string operationId, Exception exception)
        {
            Message = message;
            Failure = failure;
            Context = context;
            OperationId = operationId;
            Exception = exception;
        }

        public string Message { get; }

        public string Failure { get; }

        public string Context { get; }

        public string OperationId { get; }

        public Exception Exception { get; }
    }

    public enum OperationStatus
    {
        Unknown,
        Successfull,
        Failed
    }
}
