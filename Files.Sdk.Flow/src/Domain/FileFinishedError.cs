namespace Files.Sdk.Domain
{
    /// <summary>Why a file transfer failed: a message, the kind of failure and where it happened.</summary>
    public class FileFinishedError
    {
        public FileFinishedError(string message, string failure, string context)
        {
            Message = message;
            Failure = failure;
            Context = context;
        }

        public string Message { get; }

        public string Failure { get; }

        public string Context { get; }
    }
}
