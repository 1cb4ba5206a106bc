/*
 * Shared base for view models. It raises PropertyChanged for data binding, holds window and client
 * identifiers, a gRPC client and a ManualResetEvent that starts unsignaled, and builds per-call
 * gRPC metadata from the assembly version and ClientId.
 */
namespace Velnonor.Licensing.UI.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using Grpc.Core;
    using LicensingAppToServerAPIClient = Velnonor.Licensing.Service.Library.AppToServer.LicensingAppToServerAPI.LicensingAppToServerAPIClient;

    public class BaseViewModel : INotifyPropertyChanged
    {
        private readonly string version;

        public BaseViewModel()
        {
            // GetType() returns the derived runtime type, so the version comes from the assembly
            // that declares the concrete view model; it is read only once, here.
            this.version = this.GetType().Assembly.GetName().Version.ToString();
            this.WindowClosedEvent = new ManualResetEvent(false);
        }

        public Guid WindowId { get; set; }

        public Guid ClientId { get; set; }

        public LicensingAppToServerAPIClient AppToServerClient { get; set; }

        protected Metadata Metadata
        {
            get
            {
                // A new Metadata object is built on every read, so a ClientId assigned after
                // construction shows up in every later call.
                return new Metadata
                {
                    { "velnonor-api-version", this.version },
                    { "velnonor-client-id", this.ClientId.ToString() },
                };
            }
        }

        public ManualResetEvent WindowClosedEvent { get; }

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
