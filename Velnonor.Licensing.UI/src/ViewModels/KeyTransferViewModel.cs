/*
 * Lists the licenses that can be moved to another host and runs the transfer of one of them. A
 * DynamicData pipeline over the real-time cache keeps Licenses filled with rehostable licenses on
 * the dispatcher, and Dispose ends that subscription. RehostCommand asks for confirmation and
 * sends a transfer request for the chosen key. It then shows a success dialog, or a failure dialog
 * built from the reply's message and recovery file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Security.AccessControl;
using System.Threading.Tasks;
using System.Windows;
using DynamicData;
using DynamicData.Binding;
using Velnonor.Licensing.Communications;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.RealtimeCache;
using Velnonor.Licensing.I18n.Properties;
using Velnonor.Licensing.Logging;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.UI.Commands;
using Velnonor.Licensing.UI.Helpers;
using Velnonor.Licensing.UI.Views.Controls;
using VELNONOR.Rx.Extensions;
using VELNONOR.Rx.Extensions.Schedulers;

namespace Velnonor.Licensing.UI.ViewModels
{
    public class KeyTransferViewModel : BaseViewModel, IDisposable
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly ISchedulerProvider _schedulerProvider;

        private IRealTimeCache _cache;

        public AwaitableDelegateCommand<LicenseViewModel> RehostCommand { get; set; }
        public AwaitableDelegateCommand RefreshLicenseListCommand { get; set; }

        public bool AreLicenseContainersAvailable => Licenses.Any();

        public IObservableCollection<LicenseViewModel> Licenses { get; set; }



        public KeyTransferViewModel(IRealTimeCache cache, ISchedulerProvider schedulers)
        {
            // The cache and schedulers must be stored before ConnectToRealTimeCache runs, because
            // the pipeline reads both when it is built.
            _cache = cache;
            _schedulerProvider = schedulers;

            AppToServerClient = ClientFactory.CreateUiClient();

            Licenses = new ObservableCollectionExtended<LicenseViewModel>();
            RehostCommand = new AwaitableDelegateCommand<LicenseViewModel>(Rehost, false);

            ConnectToRealTimeCache();
            GetRehostableKeys();
        }

        public void ConnectToRealTimeCache()
        {
            // Each rehostable cache item becomes a LicenseViewModel and is moved to the dispatcher
            // before it reaches the bound collection. DisposeMany disposes those view models as
            // their items leave the cache. SortBy parses each Id with long.Parse, so every Id must
            // be a decimal integer string.
            _cache.Licenses.Connect()
                .Filter(f => f.IsRehostable)
                .Transform(x => x.ToViewModel())
                .ObserveOn(_schedulerProvider.Dispatcher)
                .DisposeMany()
                .Bind(Licenses)
                .SortBy(l => long.Parse(l.Id))
                .Subscribe(changes =>
                {
                    OnPropertyChanged(nameof(Licenses));
                })
                .AddToDisposables(_disposables);
        }

        private Task Rehost(LicenseViewModel model)
        {
            var dlg = new KeyTransferPromptDialogControl();
            var viewModel = new MessageViewModel(Resources.LicensingWizard_KeyTransfer, MessageType.Warning, DialogMode.YesNo)
            {
                Message = Resources.LicensingWizard_TransferKeyAcknowledgement
            };
            dlg.DataContext = viewModel;
            dlg.Owner = Application.Current.MainWindow;
            // ShowDialog blocks until the user answers, so DialogResult holds the answer.
            dlg.ShowDialog();

            if (viewModel.DialogResult == MessageResult.Ok)
            {
                // The transfer is sent only after the user answers Ok. The reply carries Success,
                // an optional Message, and a recovery file path that is read on the failure path.
                var request = new TransferHaspKeyRequest { HaspId = model.Id };
                var reply = AppToServerClient.TransferHaspKey(request);

                if (reply.Success)
                {
                    var successDialog = new PromptDialogControl();
                    var successViewModel = new MessageViewModel(Resources.LicensingWizard_KeyTransfer, MessageType.Information, DialogMode.Ok)
                    {
                        Message = Resources.LicensingWizard_KeyTransferSuccessMessage
                    };
                    successDialog.DataContext = successViewModel;
                    successDialog.Owner = Application.Current.MainWindow;
                    // Show is used instead of ShowDialog, so the success notice does not block and
                    // the method goes on to refresh and return.
                    successDialog.Show();
                }
                else
                {
                    Log.For(this).Warning("License transfer failure");
                    var dlgFail = new KeyTransferFailureDialog();
                    var viewModelFail = new KeyTransferFailViewModel(Resources.KeyTransfer_FailureErrorTitle, MessageType.Error, DialogMode.Ok);
                    var msg = Resources.KeyTransfer_FailMessage;
                    
                    // A Message of "InvalidUpdateData", in any letter case, adds a hint to check
                    // that the key is free. For that reply the text reads: the failure message,
                    // the hint, a blank line, the support text, then "[InvalidUpdateData]" on its
                    // own line.
                    if (String.Compare(reply.Message, "InvalidUpdateData", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        msg += "\r\n" + Resources.KeyTransfer_MakeSureKeyIsFree;
                    }

                    msg += "\r\n\r\n" + Resources.General_SupportContactMessage_Full;

                    if (!String.IsNullOrEmpty(reply.Message))
                    {
                        msg += "\r\n" + $"[{reply.Message}]";
                    }

                    viewModelFail.Message = msg;

                    // RecoverFileName stays null when the reply names no recovery file.
                    if (!String.IsNullOrEmpty(reply.V2CRecoverFile))
                    {
                        viewModelFail.RecoverFileName = reply.V2CRecoverFile;
                    }

                    dlgFail.DataContext = viewModelFail;
                    dlgFail.Owner = Application.Current.MainWindow;
                    dlgFail.Show();
                }

                GetRehostableKeys();
                // Both returns are already completed tasks, because all the work above runs
                // synchronously on the calling thread. A declined prompt returns without
                // contacting the server.
                return Task.FromResult(reply.Success);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds a new collection from the cache's current items, not from the live pipeline. It
        /// keeps rehostable licenses whose HostName differs from the localized label for the local
        /// machine.
        /// </summary>
        IEnumerable<LicenseViewModel> GetRehostableKeys()
        {
            var rehostableKeys = new ObservableCollection<LicenseViewModel>();

            foreach (var license in _cache
                        .Licenses
                        .Items
                        .Select(lic => lic.ToViewModel())
                        .Where(a => a.IsRehostable)
                        .Where(b => b.HostName != Resources.LicensesPage_LicensePlace_Local))
            {
                rehostableKeys.Add(license);
            }
            return rehostableKeys;
        }
        
        public void Dispose()
        {
            // Ends the cache subscription, so no further changes are moved into Licenses.
            _disposables?.Dispose();
        }
    }
}
