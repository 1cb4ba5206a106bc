namespace Velnonor.Licensing.Core.Monitor
{
    /// <summary>
    /// The driver status as the monitor last saw it, with its attempts to start the Licensing
    /// Service while that service does not answer.
    /// </summary>
    public class ServiceStatus
    {
        public DriverStatus DriverStatus { get; set; }

        public bool IsTryingToStartService { get; set; }

        public int NumberOfAttemptsToStartService { get; set; }
    }
}
