/*
 * Runs the licensing background app as a single tray-resident instance that hosts the license
 * manager window, a local gRPC endpoint for the licensing service and the user's notifications.
 * OnStartup detects an existing instance; if one exists, it asks that instance over gRPC to show
 * its window and then kills the new process. Otherwise RunNewInstance builds the dependency
 * container, the window, the tray icon and the gRPC server in a fixed order, since later steps
 * resolve services or use the window and icon created by earlier ones. Licensing monitor events
 * and a daily timer feed notifications that reach the window's view model on the UI thread.
 */
using Velnonor.Licensing.BackgroundApp.Clients;
using Velnonor.Licensing.BackgroundApp.Factories;
using Velnonor.Licensing.BackgroundApp.Helpers;
using Velnonor.Licensing.BackgroundApp.Managers;
using Velnonor.Licensing.BackgroundApp.Monitor;
using Velnonor.Licensing.BackgroundApp.Notifications;
using Velnonor.Licensing.BackgroundApp.Notifications.DataLayer.Extensions;
using Velnonor.Licensing.BackgroundApp.Services;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.Extensions;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Core.Monitor;
using Velnonor.Licensing.Core.Notifications;
using Velnonor.Licensing.Core.RealtimeCache;
using Velnonor.Licensing.ExperimentalFeatures;
using Velnonor.Licensing.Persistence;
using Velnonor.Licensing.Persistence.Repositories;
using Velnonor.Licensing.Service.Library.Interfaces;
using Velnonor.Licensing.UI.Helpers;
using Velnonor.Licensing.UI.ViewModels;
using Velnonor.Licensing.UI.ViewModels.Activation;
using Velnonor.Licensing.UI.ViewModels.NetworkActivation;
using Velnonor.Licensing.UI.ViewModels.Settings;
using Velnonor.Licensing.UI.Views;
using VELNONOR.Rx.Extensions;
using VELNONOR.Rx.Extensions.Schedulers;
using VELNONOR.Utils.Diagnostics;
using Grpc.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Toolkit.Uwp.Notifications;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reflection;
using System.Timers;
using System.Windows;
using Application = System.Windows.Application;
using ToolTipIcon = System.Windows.Forms.ToolTipIcon;

namespace Velnonor.Licensing.BackgroundApp
{
    public partial class App : Application, IDisposable
    {
        /// <summary>
        /// Created in CreateTrayIcon and used by ShowNotification for balloon tips, so it must
        /// exist before any notification is shown; ExitApplication disposes it and sets it to null.
        /// </summary>
        private System.Windows.Forms.NotifyIcon _notifyIcon = null;
        /// <summary>
        /// Set only by ExitApplication so that MainWindow_Closing lets the window really close
        /// instead of hiding it.
        /// </summary>
        private bool _isExit = false;
        private Server _server;
        /// <summary>
        /// Held in a field so the client resolved after the server starts stays referenced for the
        /// lifetime of the app.
        /// </summary>
        private AppToServerClient _appToServerClient;
        /// <summary>
        /// Fires every 24 hours on a timer thread, not the UI thread, which is why the handlers it
        /// drives marshal through Dispatcher.Invoke.
        /// </summary>
        private Timer _notificationTimer;
        /// <summary>
        /// Holds the cache-state subscriptions made by ExpiringLicensesNotifications until Dispose.
        /// </summary>
        private CompositeDisposable _disposables = new CompositeDisposable();

        public IServiceProvider ServiceProvider { get; private set; }

        public IConfiguration Configuration { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            TraceUtil.DefaultTraceRoot = "VELNONOR.Licensing.BackgroundApp";

            // The window is shown unless the command line contains "-hideWindow"; the flag is also
            // forwarded as a show request when another instance already runs.
            bool showWindow = !e.Args.Contains("-hideWindow");

            bool isAlreadyRunning = IsAlreadyRunning();

            if (isAlreadyRunning)
            {
                // Returns before base.OnStartup, so this process never builds services or windows
                // before it is killed.
                UpdateRunningInstance(showWindow);
                return;
            }

            base.OnStartup(e);

            // Runs after base.OnStartup so the application's startup handling has completed before
            // the window and services are built.
            RunNewInstance(showWindow);
        }

        private bool IsAlreadyRunning()
        {
            // Counts processes whose name matches the entry assembly's file name without
            // extension; this process is itself one of them, so a second match means another
            // instance is running.
            Process[] application_processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location));

            if (application_processes.Length > 1)
            {
                return true;
            }

            return false;
        }

        private void RunNewInstance(bool showWindow)
        {
            // Must run first: every later step resolves its services from ServiceProvider.
            BuildServiceProvider();
            // Registers the app with AppManager, which also serves as INotificationPresenter, so
            // notifications can reach ShowNotification.
            RegisterDispatcher();
            InitializeExperimentalFeaturesApi();
            // Must come before SetupNotifications, which reads the window's view model through
            // MainWindow.DataContext.
            CreateMainWindow();
            // Must precede CreateContextMenu, which attaches the menu to the icon created here.
            CreateTrayIcon();
            CreateContextMenu();
            StartGrpcServer();
            SetupNotifications();
            RegisterUpdateNotifications();

            if (showWindow)
            {
                ShowMainWindow();
            }
        }

        private void UpdateRunningInstance(bool showWindow)
        {
            if (showWindow)
            {
                // A fresh channel is built here because this process has no service container; the
                // call goes to the already running instance, which navigates to its home page.
                GrpcChannelManager grpcChannelManager = new GrpcChannelManager();
                var client = new Service.Library.Server.LicensingAPI.LicensingAPIClient(grpcChannelManager.Channel);
                client.ShowManager(new Service.Library.Server.ShowManagerRequest() { Page = Service.Library.Common.AppPageEnum.AppPageHomepage });
            }

            // The process is killed whether or not a show request was sent, so only the first
            // instance keeps running.
            Process currentProcess = Process.GetCurrentProcess();
            currentProcess.Kill();
        }

        /// <summary>
        /// Can be called from the tray icon, a toast or a gRPC call, and always lands on the licenses
        /// page first.
        /// </summary>
        public void ShowMainWindow()
        {
            // Navigation is requested before the window is shown, so it appears on the home page
            // rather than on the last page viewed.
            var mediator = ServiceProvider.GetRequiredService<IMediator>();
            mediator.Send(new NavigationRequest { Page = AppPage.HomePage });

            if (!MainWindow.IsVisible)
            {
                MainWindow.Show();
            }

            if (MainWindow.WindowState == WindowState.Minimized)
            {
                MainWindow.WindowState = WindowState.Normal;
            }

            MainWindow.Activate();
            // Setting Topmost on and then off lifts the window above other windows once without
            // keeping it pinned on top.
            MainWindow.Topmost = true;
            MainWindow.Topmost = false;
        }

        public void ShowNotification(Notification notification)
        {
            // Notifications can be raised from non-UI threads, so all view-model and window access
            // runs synchronously on the dispatcher.
            Dispatcher.Invoke(() =>
            {
                MainWindowViewModel model = (MainWindowViewModel)MainWindow.DataContext;

                // Every notification is added to the in-window list; a pop-up is shown only when
                // the window is hidden and the notification type is a warning or an error.
                model.AddNotification(notification);

                if (MainWindow.IsVisible == false)
                {
                    if (NotificationHelper.IsWarning(notification.NotificationType) ||
                        NotificationHelper.IsError(notification.NotificationType))
                    {
                        string title = "VELNONOR Licensing";
                        string message = NotificationHelper.GetText(notification.NotificationType, notification.TextData, notification.Date);

                        // Windows versions below 10 get a 10,000 ms tray balloon; Windows 10 and
                        // later get a toast carrying the notification id.
                        if (Environment.OSVersion.Version.Major < 10)
                        {
                            ToolTipIcon icon = BaloonNotificationHelper.GetToolTipIconForNotification(notification.NotificationType);
                            _notifyIcon.ShowBalloonTip((int)TimeSpan.FromSeconds(10).TotalMilliseconds, title, message, icon);
                        }
                        else
                        {
                            ToastNotificationHelper.ShowToastForNotification(notification.Id.ToString(), title, message, Toast_Activated);
                        }
                    }
                }
            });
        }

        private void Toast_Activated(Windows.UI.Notifications.ToastNotification sender, object args)
        {
            // Toast activation may arrive off the UI thread, so window and view-model work is
            // marshalled to the dispatcher.
            Dispatcher.Invoke(() =>
            {
                ShowMainWindow();

                var eventArgs = args as Windows.UI.Notifications.ToastActivatedEventArgs;
                // The activation arguments are parsed as an integer notification id; when they
                // parse, the details of that notification are opened after the window is shown.
                if (args != null && int.TryParse(eventArgs.Arguments, out int notificationId))
                {
                    MainWindowViewModel model = (MainWindowViewModel)MainWindow.DataContext;
                    model.ViewNotificationDetails(notificationId);
                }
            });
        }

        /// <summary>
        /// Resolving the singleton runs its factory, which initialises the feature API from
        /// ExperimentalFeatures.txt next to the executing assembly.
        /// </summary>
        private void InitializeExperimentalFeaturesApi()
        {
            //Just create a service instance
            var instance = ServiceProvider.GetRequiredService<IExperimentalFeatureAPI>();
        }

        private void BuildServiceProvider()
        {
            var services = new ServiceCollection();
            ConfigureServices(services);
            ServiceProvider = services.BuildServiceProvider();
        }



        private static void ConfigureServices(IServiceCollection services)
        {
            // The app's data context uses a SQLite-style connection string pointing at app.data in
            // the current working directory.
            services.AddAppContext("Data Source=./app.data;");
            // SynchronizationContext.Current is captured when the container is configured during
            // startup on the UI thread, so work scheduled through this provider is posted back to
            // that thread.
            services.AddSingleton<ISchedulerProvider>(new SchedulerProvider(new SynchronizationContextScheduler(System.Threading.SynchronizationContext.Current)));
            services.AddSingleton<IMediator, Mediator>();


            services.AddSingleton<IAppToServerFactory, AppToServerFactory>();
            services.AddSingleton<INotificationManager, NotificationManager>();
            services.AddLicensingContext();
            services.AddSingleton<IRepositoryFactory, RepositoryFactory>();
            services.AddSingleton<ISearchManager, SearchManager>();
            services.AddSingleton<ILicensingMonitor, LicensingMonitor>();
            services.AddSingleton<IMainThreadDispatcher, MainThreadDispatcher>();

            services.AddSingleton<GrpcChannelManager>();
            services.AddSingleton<WindowManager>();
            services.AddSingleton<AppManager>();
            // INotificationPresenter resolves to the same AppManager singleton that
            // RegisterDispatcher hands this App to.
            services.AddSingleton<INotificationPresenter>(x => x.GetRequiredService<AppManager>());

            services.AddSingleton<IExperimentalFeatureAPI>(x =>
            {
                var filePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ExperimentalFeatures.txt");
                return ExperimentalFeatureAPI.Initialize(filePath);
            });

            services.AddSingleton<IRealTimeCache, RealTimeCache>();
            // Both cache interfaces resolve to one shared RealTimeCache instance, so updates
            // published through IRealTimeCachePublisher are seen by IRealTimeCache readers.
            services.AddSingleton<IRealTimeCachePublisher, RealTimeCache>(x => (RealTimeCache)x.GetRequiredService<IRealTimeCache>());

            // Transient registration: StartGrpcServer resolves one instance and keeps it in
            // _appToServerClient.
            services.AddTransient<AppToServerClient>();

            //Grpc services
            services.AddTransient<LicensingServerToAppService>();

            // View models are transient, so each resolution gets a new instance; the main window's
            // model is resolved once in CreateMainWindow.
            services.AddTransient<MainWindowViewModel>();
            services.AddTransient<HomePageViewModel>();
            services.AddTransient<LicensesViewModel>();
            services.AddTransient<OfflineActivationStepOneViewModel>();
            services.AddTransient<OfflineActivationStepTwoViewModel>();
            services.AddTransient<OfflineActivationStepThreeViewModel>();
            services.AddTransient<KeyTransferViewModel>();
            services.AddTransient<NetworkConfigurationViewModel>();
            services.AddTransient<SetupClientLicenseViewModel>();
            services.AddTransient<SetupHostLicenseViewModel>();
            services.AddTransient<OnlineActivationViewModel>();
            services.AddTransient<ActivationViewModel>();
            services.AddTransient<ManageLicenseSelectionViewModel>();
            services.AddTransient<MalfunctionViewModel>();
            services.AddTransient<ActivationSucceededViewModel>();
            services.AddTransient<ActivationProgressIndicatorViewModel>();
            services.AddTransient<SearchBarViewModel>();

            services.AddSingleton<IServiceProvider, ServiceProvider>();
        }

        private void RegisterDispatcher()
        {
            var appManager = ServiceProvider.GetRequiredService<AppManager>();
            appManager.RegisterApp(this);
        }

        private void CreateMainWindow()
        {
            // The view model becomes the window's DataContext; ShowNotification, Toast_Activated
            // and PruneNotifications later cast DataContext back to MainWindowViewModel.
            var model = ServiceProvider.GetRequiredService<MainWindowViewModel>();
            var mainWindow = new MainWindow();
            mainWindow.DataContext = model;
            MainWindow = mainWindow;

            // Closing is intercepted so the close button hides the window and the app keeps
            // running in the tray.
            mainWindow.Closing += MainWindow_Closing;

            // Flyout index 0 is driven by the settings-panel events and index 1 by the
            // notifications-panel events; the type checks leave the events without effect if an
            // item is not a Flyout.
            model.SettingsPanelOpened += (s, e) =>
            {
                if (mainWindow.Flyouts.Items[0] is VELNONOR.Presentation.Controls.Flyout flyout)
                {
                    flyout.IsOpen = true;
                }
            };

            model.SettingsPanelClosed += (s, e) =>
            {
                if (mainWindow.Flyouts.Items[0] is VELNONOR.Presentation.Controls.Flyout flyout)
                {
                    flyout.IsOpen = false;
                }
            };

            model.SettingsPanelToggle += (s, e) =>
            {
                if (mainWindow.Flyouts.Items[0] is VELNONOR.Presentation.Controls.Flyout flyout)
                {
                    flyout.IsOpen = !flyout.IsOpen;
                }
            };

            model.NotificationsPanelOpened += (s, e) =>
            {
                if (mainWindow.Flyouts.Items[1] is VELNONOR.Presentation.Controls.Flyout flyout)
                {
                    flyout.IsOpen = true;
                }
            };

            model.NotificationsPanelClosed += (s, e) =>
            {
                if (mainWindow.Flyouts.Items[1] is VELNONOR.Presentation.Controls.Flyout flyout)
                {
                    flyout.IsOpen = false;
                }
            };

            model.NotificationsPanelToggle += (s, e) =>
            {
                if (mainWindow.Flyouts.Items[1] is VELNONOR.Presentation.Controls.Flyout flyout)
                {
                    flyout.IsOpen = !flyout.IsOpen;
                }
            };

            (mainWindow.Flyouts.Items[0] as VELNONOR.Presentation.Controls.Flyout).IsOpenChanged += (s, e) =>
            {
                // Only the settings flyout reports its open state back to the view model, so the
                // model stays in step when that flyout is opened or closed from the view itself.
                VELNONOR.Presentation.Controls.Flyout flyout = (VELNONOR.Presentation.Controls.Flyout)s;
                model.UpdateSettingsPanelOpenStatus(flyout.IsOpen);
            };

            // Loads stored notifications into the view model before the window is first shown.
            model.ReloadNotifications();
        }

        private void CreateTrayIcon()
        {
            _notifyIcon = new System.Windows.Forms.NotifyIcon();
            // Double-clicking the icon and clicking a balloon tip both open the window through
            // ShowMainWindow.
            _notifyIcon.DoubleClick += (s, args) => this.ShowMainWindow();
            _notifyIcon.BalloonTipClicked += (s, args) => this.ShowMainWindow();
            _notifyIcon.Icon = BackgroundApp.Properties.Resources.LicensingManager;
            _notifyIcon.Visible = true;
            _notifyIcon.Text = I18n.Properties.Resources.General_OpenLicenseManager_ToolTip;
        }

        private void CreateContextMenu()
        {
            _notifyIcon.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
            _notifyIcon.ContextMenuStrip.Items.Add(I18n.Properties.Resources.General_OpenLicenseManager).Click += (s, e) => this.ShowMainWindow();
            // Exit goes through ExitApplication, which sets the exit flag first so the window's
            // Closing handler does not just hide it.
            _notifyIcon.ContextMenuStrip.Items.Add(I18n.Properties.Resources.General_Exit).Click += (s, e) => this.ExitApplication();
        }

        private void StartGrpcServer()
        {
            // Hosts the service-to-app gRPC API on localhost at the background app's port, with
            // LicensingServerToAppService resolved from the container as its implementation.
            _server = new Server
            {
                Services = { Service.Library.ServerToApp.LicensingServerToAppAPI.BindService(ServiceProvider.GetRequiredService<LicensingServerToAppService>()) },
                Ports = { new ServerPort("localhost", GrpcSettings.BackgroundAppPort, ServerCredentials.Insecure) }
            };

            _server.Start();

            // The service's watchdog starts once the service can call back: it polls the service
            // and ends the app when the service stops answering.
            _appToServerClient = ServiceProvider.GetRequiredService<AppToServerClient>();
        }

        private void SetupNotifications()
        {
            // Old notifications are pruned once at startup before the timer takes over.
            PruneNotifications();
            // 24 hours is 86,400,000 ms; with AutoReset set, both prune and expiry checks repeat
            // daily on a timer thread.
            _notificationTimer = new Timer(TimeSpan.FromHours(24).TotalMilliseconds);
            _notificationTimer.AutoReset = true;
            _notificationTimer.Elapsed += PruneNotificationsEvent;
            _notificationTimer.Elapsed += ExpiringLicensesNotificationsEvent;
            _notificationTimer.Start();
            // The first expiry check runs immediately rather than waiting a day.
            ExpiringLicensesNotifications();
        }

        private void RegisterUpdateNotifications()
        {
            // Connects the monitor's driver and license-container events to handlers that record
            // notifications and update the UI through the mediator.
            var licensingMonitor = ServiceProvider.GetRequiredService<ILicensingMonitor>();
            licensingMonitor.OnDriverStateChanged += OnDriverStateChanged;
            licensingMonitor.OnContainerAdded += OnContainerAdded;
            licensingMonitor.OnContainerRemoved += OnContainerRemoved;
            licensingMonitor.OnContainerChanged += OnContainerChanged;
        }

        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            if (!_isExit)
            {
                // Cancelling the close and hiding keeps the process, tray icon and gRPC server
                // alive.
                e.Cancel = true;
                MainWindow.Hide();
            }
        }

        private void ExitApplication()
        {
            _isExit = true;
            // Because _isExit is already true, this Close is not cancelled by MainWindow_Closing.
            MainWindow.Close();
            // Disposing the icon removes it from the tray.
            _notifyIcon.Dispose();
            _notifyIcon = null;
        }

        private void PruneNotificationsEvent(object sender, ElapsedEventArgs e)
        {
            PruneNotifications();
        }

        private void ExpiringLicensesNotificationsEvent(object sender, ElapsedEventArgs e)
        {
            ExpiringLicensesNotifications();
        }

        private void PruneNotifications()
        {
            var notificationManager = ServiceProvider.GetRequiredService<INotificationManager>();

            // The manager returns the ids it pruned; the matching entries are then removed from
            // the view model's list on the UI thread.
            var pruned = notificationManager.PruneNotifications();
            Dispatcher.Invoke(() =>
            {
                MainWindowViewModel model = (MainWindowViewModel)MainWindow.DataContext;

                // The matches are copied with ToList so the collection is not modified while it is
                // being enumerated.
                var toDelete = model.Notifications.Where(x => pruned.Contains(x.Id)).ToList();
                foreach (var notification in toDelete)
                {
                    model.Notifications.Remove(notification);
                }
            });
        }

        /// <summary>
        /// The check waits for the cache to report Initialized, so expiry is judged on the complete
        /// licence set. The subscription lives in _disposables until Dispose.
        /// </summary>
        private void ExpiringLicensesNotifications()
        {

            var notificationManager = ServiceProvider.GetRequiredService<INotificationManager>();
            var licensesCache = ServiceProvider.GetRequiredService<IRealTimeCache>();
            // Each cache-state change is checked, and the expiry scan runs only when the state is
            // Initialized.
            licensesCache.CacheState.Subscribe(state =>
            {
                if (state == CacheState.Initialized)
                {
                    UpdateLicensesNotification(licensesCache, notificationManager);
                }
            }).AddToDisposables(_disposables);
        }

        private void UpdateLicensesNotification(IRealTimeCache licensesCache, INotificationManager notificationManager)
        {
            Dispatcher.Invoke(() =>
            {
                // The scan reads the cache's current licenses and converts each to a view model on
                // the UI thread.
                var licenses = licensesCache.Licenses.Items.Select(lic => lic.ToViewModel());
                foreach (var license in licenses)
                {
                    foreach (var product in license.Products)
                    {
                        if (product.ExpirationDate.HasValue)
                        {
                            var expirationDate = product.ExpirationDate.Value;
                            // TimeSpan.Days counts whole days and drops the rest: an expiry 12
                            // days ahead gives 12 and an about-to-expire notification, 30 days
                            // still qualifies, 31 gives nothing, and today or any past date gives
                            // 0 or less and an expired notification.
                            if ((expirationDate - DateTime.Today).Days > 0 && (expirationDate - DateTime.Today).Days <= 30)
                            {
                                // Details describe the license and only the product being
                                // reported.
                                var details = GetNotificationExpiredDetails(license, product.Id);
                                notificationManager.CreateProductExpiration(NotificationType.ProductIsAboutToExpire, product.Name, expirationDate, product.Id, license.Id, details);
                            }
                            else if ((expirationDate - DateTime.Today).Days <= 0)
                            {
                                var details = GetNotificationExpiredDetails(license, product.Id);
                                notificationManager.CreateProductExpiration(NotificationType.ProductExpired, product.Name, expirationDate, product.Id, license.Id, details);
                            }
                        }
                    }
                }
            });
        }

        private static NotificationDetailsExpiration GetNotificationExpiredDetails(LicenseViewModel model, int productId)
        {
            var newLicense = new NotificationDetailsExpiration
            {
                Model = new NotificationLicenseModel
                {
                    Id = model.Id,
                    Type = model.Type,
                    IsRehostable = model.IsRehostable,
                    Products = new List<NotificationLicenseProductModel>()
                }
            };


            // productId comes from this license's own products, so a match exists.
            var viewModelProduct = model.Products.First(x => x.Id == productId);
            var newProduct = new NotificationLicenseProductModel
            {
                Id = viewModelProduct.Id,
                Name = viewModelProduct.Name,
                ExpirationDate = viewModelProduct.ExpirationDate,
                Accessibility = viewModelProduct.Accessibility,
                LicenseType = viewModelProduct.LicenseType,
                Concurrency = viewModelProduct.Concurrency,
                TrialDuration = viewModelProduct.TrialDuration
            };
            // The details list carries a single product, the one whose expiry triggered the
            // notification.
            newLicense.Model.Products.Add(newProduct);

            return newLicense;
        }


        /// <summary>
        /// A stopped driver sends the UI to the malfunction page. A running driver returns it to
        /// the licenses page.
        /// </summary>
        private void OnDriverStateChanged(object sender, DriverStatus e)
        {
            var notificationManager = ServiceProvider.GetRequiredService<INotificationManager>();
            // Records a driver-status notification with the current time and no details.
            notificationManager.CreateDriverStatus(e.Alive, DateTime.Now, null);

            var mediator = ServiceProvider.GetRequiredService<IMediator>();
            mediator.Send(new NavigationRequest() { Page = e.Alive ? AppPage.HomePage : AppPage.Malfunction });
        }

        private void OnContainerAdded(object sender, LicensingChangeArgs e)
        {
            var notificationManager = ServiceProvider.GetRequiredService<INotificationManager>();
            var mediator = ServiceProvider.GetRequiredService<IMediator>();

            // The license list is updated first, then each added license gets a notification and a
            // border highlight.
            mediator.Send(new UpdateLicensesListModelRequest() { Licenses = e.Containers.ToList() });

            foreach (var lic in e.Containers)
            {
                INotificationDetails details = GetLicenseAddedNotificationDetails(lic);
                notificationManager.CreateLicense(NotificationType.LicenseAdded, lic.Id, DateTime.Now, details);
                mediator.Send(new HighlightRequest { ElementToHighlight = lic.Id, HighlightMethod = HighlightMethod.Border });
            }
        }

        private void OnContainerRemoved(object sender, LicensingChangeArgs e)
        {
            var notificationManager = ServiceProvider.GetRequiredService<INotificationManager>();
            var mediator = ServiceProvider.GetRequiredService<IMediator>();

            // Remove marks these licenses for removal from the displayed list; removed licenses
            // get a notification each but no highlight.
            mediator.Send(new UpdateLicensesListModelRequest()
            {
                Licenses = e.Containers.ToList(),
                Remove = true
            });

            foreach (var lic in e.Containers)
            {
                INotificationDetails details = GetLicenseRemovedNotificationDetails(lic);
                notificationManager.CreateLicense(NotificationType.LicenseRemoved, lic.Id, DateTime.Now, details);
            }
        }

        private void OnContainerChanged(object sender, LicensingUpdateChangeArgs e)
        {
            var notificationManager = ServiceProvider.GetRequiredService<INotificationManager>();
            var mediator = ServiceProvider.GetRequiredService<IMediator>();

            // The list is updated with the current state of each changed license, then each gets a
            // notification and a border highlight.
            mediator.Send(new UpdateLicensesListModelRequest() { Licenses = e.Containers.Select(x => x.Current).ToList() });


            foreach (var lic in e.Containers)
            {
                INotificationDetails details = GetLicenseChangedNotificationDetails(lic);
                notificationManager.CreateLicense(NotificationType.LicenseUpdated, lic.Current.Id, DateTime.Now, details);
                mediator.Send(new HighlightRequest { ElementToHighlight = lic.Current.Id, HighlightMethod = HighlightMethod.Border });
            }
        }

        private static INotificationDetails GetLicenseAddedNotificationDetails(LicenseModel license)
        {
            return new NotificationDetailsLicenseAdded()
            {
                Model = GetNotificationLicenseModel(license)
            };
        }

        private static INotificationDetails GetLicenseRemovedNotificationDetails(LicenseModel license)
        {
            return new NotificationDetailsLicenseRemove()
            {
                Model = GetNotificationLicenseModel(license)
            };
        }

        private static INotificationDetails GetLicenseChangedNotificationDetails(LicenseContainerUpdate license)
        {
            return new NotificationDetailsLicenseUpdate()
            {
                Model = GetNotificationLicenseUpdatedModel(license)
            };
        }

        /// <summary>
        /// Copies the license header and converts each product through its view model into a
        /// notification product.
        /// </summary>
        private static NotificationLicenseModel GetNotificationLicenseModel(LicenseModel license)
        {
            return new NotificationLicenseModel()
            {
                Id = license.Id,
                Type = license.Type,
                IsRehostable = license.IsRehostable,
                Products = license.Products.Select(prod => GetNotificationLicenseProductModel(prod.ToViewModel())).ToList(),
            };
        }

        private static NotificationLicenseUpdateModel GetNotificationLicenseUpdatedModel(LicenseContainerUpdate license)
        {
            // Compares products by Id in three passes: in current but not previous means added, in
            // previous but not current means removed, and in both with a differing field means
            // updated. Example: previous products {1, 2} and current {2, 3} give added {3},
            // removed {1}, and product 2 in updated only if one of its compared fields differs.
            var model = new NotificationLicenseUpdateModel()
            {
                Id = license.Current.Id,
                Type = license.Current.Type,
                IsRehostable = license.Current.IsRehostable,
                ProductsAdded = new List<NotificationLicenseProductModel>(),
                ProductsUpdated = new List<NotificationLicenseProductModel>(),
                ProductsRemoved = new List<NotificationLicenseProductModel>(),
            };

            foreach(var current in license.Current.Products)
            {
                bool found = false;
                foreach (var previous in license.Previous.Products)
                {
                    if(current.Id == previous.Id)
                    {
                        found = true;
                    }
                }

                if (found == false)
                {
                    model.ProductsAdded.Add(GetNotificationLicenseProductModel(current.ToViewModel()));
                    continue;
                }
            }

            foreach (var previous in license.Previous.Products)
            {
                bool found = false;
                foreach (var current in license.Current.Products)
                {
                    if (current.Id == previous.Id)
                    {
                        found = true;
                    }
                }

                if (found == false)
                {
                    model.ProductsRemoved.Add(GetNotificationLicenseProductModel(previous.ToViewModel()));
                    continue;
                }
            }

            foreach (var currentEntry in license.Current.Products)
            {
                // Both sides are converted to view models so the field comparison uses the same
                // shape as the displayed products.
                var current = currentEntry.ToViewModel();

                bool changed = false;

                foreach (var previousEntry in license.Previous.Products)
                {
                    var previous = previousEntry.ToViewModel();
                    if(current.Id == previous.Id)
                    {
                        if (current.Accessibility != previous.Accessibility ||
                            current.Concurrency != previous.Concurrency ||
                            current.ExpirationDate != previous.ExpirationDate ||
                            current.Features != previous.Features ||
                            current.LicenseType != previous.LicenseType ||
                            current.Name != previous.Name ||
                            current.TrialDuration != previous.TrialDuration)
                        {
                            changed = true;
                        }
                        else
                        {
                            changed = false;
                        }
                    }
                }

                if (changed)
                {
                    // Updated entries are built from the current product, so they show the new
                    // values.
                    NotificationLicenseProductModel notificationLicenseProductModel = GetNotificationLicenseProductModel(current);
                    model.ProductsUpdated.Add(notificationLicenseProductModel);
                }
                

            }

            return model;
        }

        private static NotificationLicenseProductModel GetNotificationLicenseProductModel(LicenseProductViewModel productViewModel)
        {
            // Copies the product fields shown in notifications; the view model's Features value is
            // not carried over.
            return new NotificationLicenseProductModel()
            {
                Id = productViewModel.Id,
                Name = productViewModel.Name,
                ExpirationDate = productViewModel.ExpirationDate,
                Accessibility = productViewModel.Accessibility,
                LicenseType = productViewModel.LicenseType,
                Concurrency = productViewModel.Concurrency,
                TrialDuration = productViewModel.TrialDuration
            };
        }

        public void Dispose()
        {
            // Ends the cache-state subscriptions collected in _disposables.
            _disposables?.Dispose();
        }
    }
}
