using Files.Sdk.Domain;

namespace Files.Sdk.Flow.Streams
{
    /// <summary>Event: the transfer of a queued file ended, with its result.</summary>
    public class FileFinished
    {
        public FileFinished(QueueFile queueFile, FileFinishedResult result)
        {
            QueueFile = queueFile;
            Result = result;
        }

        public QueueFile QueueFile { get; }

        public FileFinishedResult Result { get; }
    }

    /// <summary>The end of a file transfer: a success without error, a failure with one, or a cancel.</summary>
    public class FileFinishedResult
    {
        public FileFinishedResult(FileFinishedError error, bool isCanceled = false)
        {
            Error = error;
            IsCanceled = isCanceled;
        }

        public FileFinishedError Error { get; }

        public bool IsCanceled { get; }

        public bool IsSuccess => Error == null && !IsCanceled;
    }
}
