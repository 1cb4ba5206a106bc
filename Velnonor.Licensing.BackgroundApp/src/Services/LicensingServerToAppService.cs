/*
 * Handles gRPC calls from the licensing server to the background app. Each override turns one
 * protobuf request into a local action: opening or closing a WPF window, raising an event on the
 * licensing monitor, or sending a request through the mediator. UI work is marshalled onto a
 * dispatcher with Invoke, so those calls return only after the UI step is done. Window ids go back
 * to the caller as raw Guid bytes, and CloseWindow decodes them the same way. Most handlers answer
 * with an empty or fixed reply as soon as the work has been handed off.
 */
using Velnonor.Licensing.BackgroundApp.Converters;
using Velnonor.Licensing.BackgroundApp.Managers;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Monitor;
using Velnonor.Licensing.Core.RealtimeCache;
using Velnonor.Licensing.ExperimentalFeatures;
using Velnonor.Licensing.Service.Library.Common;
using Velnonor.Licensing.Service.Library.ServerToApp;
using Velnonor.Licensing.UI.Helpers;
using Velnonor.Licensing.UI.ViewModels;
using Velnonor.Licensing.UI.Views;
using Velnonor.Licensing.UI.Views.Controls;
using VELNONOR.Rx.Extensions.Schedulers;
using VELNONOR.Utils.Diagnostics;
using Google.Protobuf;
using Grpc.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velnonor.Licensing.BackgroundApp.Services
{
    /// <summary>
    /// The base class is generated from the service definition. A call with no override here gets
    /// the base implementation.
    /// </summary>
    internal class LicensingServerToAppService : LicensingServerToAppAPI.LicensingServerToAppAPIBase
    {
        private readonly WindowManager _windowManager;
        private readonly App _app;
        private readonly Velnonor.Licensing.Core.Monitor.ILicensingMonitor _licensingMonitor;
        private readonly IMediator _mediator;
        private readonly IRealTimeCache _realTimeCache;
        private readonly ISchedulerProvider _schedulers;

        public LicensingServerToAppService(WindowManager windowManager, AppManager appManager, ILicensingMonitor licensingMonitor, IMediator mediator, IRealTimeCache realTimeCache, ISchedulerProvider schedulers)
        {
            _windowManager = windowManager;
            _licensingMonitor = licensingMonitor;
            _mediator = mediator;
            _realTimeCache = realTimeCache;
            _schedulers = schedulers;
            // Only the App instance is kept from AppManager, and it is read once at construction.
            _app = appManager.App;
        }

        /// <summary>
        /// The window is opened through the window manager under the caller's client id. The
        /// callback sets the data context to a message view model in Ok mode. The reply reports
        /// failure only when the returned id is Guid.Empty.
        /// </summary>
        public override Task<ShowMessageReply> ShowMessage(ShowMessageRequest request, ServerCallContext context)
        {
            var clientId = GetClientId(context);
            Guid windowId = Guid.Empty;
            windowId = _windowManager.StartNewWindow<PromptDialogControl, MessageViewModel>(clientId, (window) =>
            {
                var viewModel = new MessageViewModel(
                request.Title,
                request.Type.Convert(),
                DialogMode.Ok)
                {
                    Message = request.Message
                };

                window.DataContext = viewModel;
            });

            // The 16 bytes follow Guid.ToByteArray's layout, which CloseWindow reverses with new
            // Guid(byte[]).
            return Task.FromResult(new ShowMessageReply { WindowId = new UUID() { Value = ByteString.CopyFrom(windowId.ToByteArray()) }, Success = windowId != Guid.Empty });
            }

        /// <summary>
        /// A licensed app's login found several products: the chooser is shown modally on the UI
        /// thread and this call answers when it closes. Success only when a product was chosen;
        /// the chosen product is answered as the service sent it.
        /// </summary>
        public override Task<ShowLicenseSelectionWindowReply> ShowLicenseSelectionWindow(ShowLicenseSelectionWindowRequest request, ServerCallContext context)
        {
            var reply = new ShowLicenseSelectionWindowReply();
            // Invoke blocks the calling gRPC thread until the delegate finishes. Because
            // ShowDialog is modal, the reply is filled in only after the chooser closes.
            _app.Dispatcher.Invoke(() =>
            {
                var viewModel = new LicenseChooserViewModel(_realTimeCache, _licensingMonitor, _schedulers, request.LicenseProduct.Select(x => x.Convert()).ToList());
                var window = new LicenseChooserView { DataContext = viewModel };
                // Gives the view model a way to close its own window, which ends ShowDialog.
                viewModel.CloseWindow = window.Close;
                window.ShowDialog();

                var chosen = viewModel.SelectedProductLicense;
                if (viewModel.DialogResult == System.Windows.Forms.DialogResult.OK && chosen != null)
                {
                    reply.Success = true;
                    // The reply carries the original protobuf entry from the request, found by
                    // matching both ids, and not the converted copy the chooser held.
                    reply.SelectedLicenseProduct = request.LicenseProduct.First(x => x.LicenseId == chosen.LicenseId && x.LicenseProductId == chosen.LicenseProductId);
                    reply.RememberLogin = viewModel.RememberLogin;
                }
            });

            return Task.FromResult(reply);
        }

        /// <summary>
        /// Closed is true both when the window is closed now and when no window has that id any
        /// more. Any exception, such as an id that is not 16 bytes long, gives false.
        /// </summary>
        public override Task<CloseWindowReply> CloseWindow(CloseWindowRequest request, ServerCallContext context)
        {
            var reply = new CloseWindowReply();
            try
            {
                Guid windowId = new Guid(request.WindowId.Value.ToByteArray());

                var window = _windowManager.GetWindow(windowId);
                if (window == null)
                {
                    //Window no longer exists - success = true to clean up dependant side
                    reply.Closed = true;
                }
                else
                {
                    // The window is closed on its own dispatcher, because a WPF window can only be
                    // used from the thread that created it.
                    window.Dispatcher.Invoke(() => { window.Close(); });
                    reply.Closed = true;
                }
               
            }
            catch 
            {
                reply.Closed = false;
            }

            return Task.FromResult(reply);
        }

        /// <summary>
        /// Returns success unconditionally, with no check; reaching this handler is the whole
        /// answer.
        /// </summary>
        public override Task<BGAppRunningStateReply> BGAppRunningState(BGAppRunningStateRequest request, ServerCallContext context)
        {
            return Task.FromResult(new BGAppRunningStateReply { Success = true });
        }

        /// <summary>
        /// The main window is shown synchronously on the UI thread before navigation is requested,
        /// so the page request reaches a visible window.
        /// </summary>
        public override Task<ShowManagerReply> ShowManager(ShowManagerRequest request, ServerCallContext context)
        {
            _app.Dispatcher.Invoke(() =>
            {
                _app.ShowMainWindow();
            });

            var mediatorRequest = new NavigationRequest();
            switch (request.Page)
            {
                case AppPageEnum.AppPageHomepage:
                    mediatorRequest.Page = AppPage.HomePage;
                    break;
                case AppPageEnum.AppPageLicenses:
                    mediatorRequest.Page = AppPage.Licenses;
                    break;
                case AppPageEnum.AppPageActivation:
                    mediatorRequest.Page = AppPage.ActivateLicense;
                    break;
                case AppPageEnum.AppPageTransfer:
                    // The transfer page is chosen only when the SoftwareUpdates experimental
                    // feature is active. Otherwise Page is not set by this switch.
                    if ( ExperimentalFeatureAPI.Instance().GetIsActive(ExperimentalFeatures.ExperimentalFeatures.SoftwareUpdates) == true)
                        mediatorRequest.Page = AppPage.TransferLicense;
                    break;
                default:
                    mediatorRequest.Page = AppPage.HomePage;
                    break;
            }

            _mediator.Send(mediatorRequest);
            return Task.FromResult(new ShowManagerReply { Success = true });
        }

        public override Task<LicensesAddedReply> LicensesAdded(LicensesAddedRequest request, ServerCallContext context)
        {
            // Only the number of containers is traced, not their contents.
            TraceUtil.TraceIt($"LicensingServerToAppService - Licenses Added (Nr.) [{ request.Licenses.Count}]");

            //invoke monitor
            var args = new LicensingChangeArgs()
            {
                Containers = request.Licenses.Select(x => x.ToDto())
            };
            // Containers is a deferred Select, so ToDto runs each time a monitor subscriber
            // enumerates it, not here.
            _licensingMonitor.InvokeOnContainerAdded(args);

            return Task.FromResult(new LicensesAddedReply());
        }

        public override Task<LicensesRemovedReply> LicensesRemoved(LicensesRemovedRequest request, ServerCallContext context)
        {
            TraceUtil.TraceIt($"LicensingServerToAppService - Licenses Removed (Nr.) [{ request.Licenses.Count}]");

            //invoke monitor
            var args = new LicensingChangeArgs()
            {
                Containers = request.Licenses.Select(x => x.ToDto())
            };
            _licensingMonitor.InvokeOnContainerRemoved(args);

            return Task.FromResult(new LicensesRemovedReply());
        }

        public override Task<LicensesChangedReply> LicensesChanged(LicensesChangedRequest request, ServerCallContext context)
        {
            // Each change is forwarded as a pair of its previous and current container states.
            TraceUtil.TraceIt($"LicensingServerToAppService - Licenses Changed (Nr.) [{ request.Changes.Count}]");

            //invoke monitor
            IEnumerable<LicenseContainerUpdate> changes = request.Changes.Select(license =>
            new LicenseContainerUpdate()
            {
                Previous = license.Previous.ToDto(),
                Current = license.Current.ToDto()
            });

            // As with the added and removed events, the pairs are converted lazily when
            // subscribers enumerate Containers.
            var args = new LicensingUpdateChangeArgs()
            {
                Containers = changes
            };
            _licensingMonitor.InvokeOnContainerChanged(args);

            return Task.FromResult(new LicensesChangedReply());
        }

        public override Task<DriverStatusReply> DriverStatus(DriverStatusRequest request, ServerCallContext context)
        {
            TraceUtil.TraceIt($"LicensingServerToAppService - Driver Status Changed (IsAlive) [{ request.IsAlive}]");
            TraceUtil.TraceIt($"LicensingServerToAppService - Driver Status Changed (StatusCode) [{ request.StatusCode}]");
            TraceUtil.TraceIt($"LicensingServerToAppService - Driver Status Changed (LocalizedDescription) [{ request.LocalizedDescription}]");
            TraceUtil.TraceIt($"LicensingServerToAppService - Driver Status Changed (AreLicensesInitialized) [{ request.AreLicensesInitialized}]");



            //invoke monitor
            DriverStatus status = new DriverStatus(request.IsAlive, request.StatusCode, request.LocalizedDescription, request.AreLicensesInitialized);
            // All four request fields are passed to the monitor unchanged, after being traced one
            // per line above.
            _licensingMonitor.InvokeOnDriverStateChanged(status);

            return Task.FromResult(new DriverStatusReply());
        }

        /// <summary>
        /// Status changes go through the mediator, not the licensing monitor, with the protobuf
        /// status converted to the local enum.
        /// </summary>
        public override Task<LicenseStatusChangedReply> LicenseStatusChanged(LicenseStatusChangedRequest request, ServerCallContext context)
        {
            TraceUtil.TraceIt($"LicensingServerToAppService - Licenses Status Changed [{ request.LicenseId}] - [{ request.Status}]");

            LicenseStatusRequest statusRequest = new LicenseStatusRequest()
                                                    {
                                                      LicenseId = request.LicenseId,
                                                      Status = request.Status.Convert()
                                                    };


            _mediator.Send(statusRequest);

            return Task.FromResult(new LicenseStatusChangedReply());
        }

        /// <summary>
        /// The update result is converted and forwarded to the mediator as an update-finished
        /// request for that license.
        /// </summary>
        public override Task<LicenseUpdateResultReply> LicenseUpdateResult(LicenseUpdateResultRequest request, ServerCallContext context)
        {
            TraceUtil.TraceIt($"LicensingServerToAppService - Licenses Update Result [{ request.LicenseId}] - [{ request.Result}]");

            LicenseUpdateFinishedRequest statusRequest = new LicenseUpdateFinishedRequest()
            {
                LicenseId = request.LicenseId,
                UpdateResult = request.Result.Convert()
            };

            _mediator.Send(statusRequest);

            return Task.FromResult(new LicenseUpdateResultReply());
        }


        /// <summary>
        /// Throws when the "velnonor-client-id" header is missing or is not a GUID; ShowMessage
        /// does not catch this.
        /// </summary>
        private static Guid GetClientId(ServerCallContext context)
        {
            return Guid.Parse(context.RequestHeaders.Get("velnonor-client-id").Value);
        }
    }
}
