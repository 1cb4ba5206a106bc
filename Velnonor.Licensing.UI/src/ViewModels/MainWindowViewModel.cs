/*
 * Drives the main window: it keeps the page shown, the tab selection, the notification list with
 * its unread badges, and the settings and notifications panels. Navigation comes in as
 * NavigationRequest messages through the mediator; a page already in the page cache is shown at
 * once, and any other has its view model resolved off the UI thread and its view built on the main
 * thread, cached, then shown. Selecting a tab sends such a request, and showing a page sets the
 * tab index back, with the index equality check ending the round trip. Notifications are read from
 * a repository and rebuilt after each change, and panel and highlight requests from the mediator
 * become events or visual effects on the current page.
 */
using Velnonor.Licensing.Core.Monitor;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Mediator;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Animation;
using Velnonor.Licensing.Core.Mediator.Requests;
using Velnonor.Licensing.Core.Notifications;
using Velnonor.Licensing.Logging;
using Velnonor.Licensing.Persistence.Repositories;
using Velnonor.Licensing.UI.Commands;
using Velnonor.Licensing.UI.Helpers;
using Velnonor.Licensing.UI.Models;
using VELNONOR.Presentation;
using VELNONOR.Presentation.Controls;
using Microsoft.Extensions.DependencyInjection;
using Velnonor.Licensing.UI.ViewModels.Activation;
using Velnonor.Licensing.UI.ViewModels.Settings;
using Velnonor.Licensing.UI.Views.Controls;
using Velnonor.Licensing.UI.Views.Controls.Activation;
using Velnonor.Licensing.UI.Views.Controls.Settings;


namespace Velnonor.Licensing.UI.ViewModels
{
    public class MainWindowViewModel : BaseViewModel
    {
        #region Fields

        private int _selectedIndex;
        private Page _selectedPage;
        /// <summary>
        /// Cache of built pages by AppPage: it holds the Licenses page from construction, gains
        /// others as TryLoadNavigationPageAsync builds them, and is what NavigateTo and
        /// UpdateCurrentPage read.
        /// </summary>
        private readonly Dictionary<AppPage, Page> _pages;
        private readonly IRepositoryFactory _repositoryFactory;
        private readonly IServiceProvider _serviceProvider;
        private readonly ILicensingMonitor _licensingMonitor;
        private readonly IMediator _mediator;
        private readonly IMainThreadDispatcher _mainThreadDispatcher;
        private bool _isLoadingPage;

        /// <summary>
        /// The pages in the order of the window's tabs: a tab index is a position in this list.
        /// </summary>
        private static readonly AppPage[] TabPages =
        {
            AppPage.Licenses, AppPage.ActivateLicense, AppPage.NetworkConfiguration, AppPage.TransferLicense,
            AppPage.Malfunction, AppPage.ActivationSuccess, AppPage.ActivationProgress
        };

        #endregion

        #region Events

        /// <summary>
        /// These six events are raised only by OnPanelRequest, one for each pairing of panel and
        /// operation.
        /// </summary>
        public event EventHandler SettingsPanelOpened;
        public event EventHandler SettingsPanelClosed;
        public event EventHandler SettingsPanelToggle;
        public event EventHandler NotificationsPanelOpened;
        public event EventHandler NotificationsPanelClosed;
        public event EventHandler NotificationsPanelToggle;

        #endregion

        #region Commands

        public DelegateCommand<NotificationViewModel> ViewNotificationDetailsCommand { get; set; }
        public DelegateCommand<NotificationViewModel> RemoveNotificationCommand { get; set; }
        public DelegateCommand RemoveAllNotificationsCommand { get; set; }
        public DelegateCommand<MainWindowPanels> OpenPanelCommand { get; set; }
        public DelegateCommand<MainWindowPanels> ClosePanelCommand { get; set; }
        public DelegateCommand<MainWindowPanels> TogglePanelCommand { get; set; }
        public DelegateCommand ManageAutomaticLicenseSelectionCommand { get; set; }

        #endregion

        public ObservableCollection<NotificationViewModel> Notifications { get; private set; }

        /// <summary>
        /// The search bar of the window; built with this view model, so on the UI thread that its
        /// timer needs.
        /// </summary>
        public SearchBarViewModel SearchBarViewModel { get; }

        public bool HasNewNotifications
        {
            get { return Notifications.Any(x => x.Read == false); }
        }

        public int SelectedTabIndex
        {

            get { return _selectedIndex; }
            set
            {
                // The equality check ends the loop with UpdateCurrentPage, which sets this index
                // after every page change: the second pass finds the same value and sends nothing.
                if (_selectedIndex == value)
                {
                    return;
                }

                _selectedIndex = value;
                OnPropertyChanged();
                SwitchLicenseManagerView();
            }
        }

        public string NewNotificationsCountString
        {
            get
            {
                var newNotificationsCount = Notifications.Count(x => x.Read == false);
                // Caps the badge text at two characters: 3 unread gives "3", 12 gives "9+".
                return newNotificationsCount < 10 ? newNotificationsCount.ToString() : "9+";
            }
        }

        public bool AnyUnreadErrorNotifications
        {
            get { return Notifications.Any(x => x.Read == false && x.IsError); }
        }

        public bool AnyUnreadWarningNotifications
        {
            get { return Notifications.Any(x => x.Read == false && x.IsWarning); }
        }

        public Page SelectedPage
        {
            get => _selectedPage;
            set
            {
                _selectedPage = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Navigation is allowed only while the licensing driver reports alive; the value is read
        /// live, and UpdateNavigationStatus announces it when the service state changes.
        /// </summary>
        public bool CanNavigate => _licensingMonitor.ServiceStatus.DriverStatus.Alive;

        public MainWindowViewModel(IServiceProvider serviceProvider, ILicensingMonitor licensingMonitor, IMediator mediator, IMainThreadDispatcher mainThreadDispatcher)
        {
            IsLoadingPage = true;
            _repositoryFactory = serviceProvider.GetRequiredService<IRepositoryFactory>();
            _serviceProvider = serviceProvider;
            _licensingMonitor = licensingMonitor;
            _mediator = mediator;
            _mainThreadDispatcher = mainThreadDispatcher;
            _licensingMonitor.OnServiceStateChanged += UpdateNavigationStatus;
            _mediator.RegisterHandler<NavigationRequest>(OnNavigationRequest);
            _mediator.RegisterHandler<HighlightRequest>(OnHighlightRequest);
            _mediator.RegisterHandler<RemoveUiNotificationsRequest>(OnRemoveUiNotificationsRequest);
            _mediator.RegisterHandler<AddNotificationRequest>(OnAddNotificationRequest);
            _mediator.RegisterHandler<OpenNotificationRequest>(OnOpenNotificationRequest);
            _mediator.RegisterHandler<PanelRequest>(OnPanelRequest);

            #region Bind commands

            ViewNotificationDetailsCommand = new DelegateCommand<NotificationViewModel>(ViewNotificationDetails);
            RemoveNotificationCommand = new DelegateCommand<NotificationViewModel>(DeleteNotification);
            RemoveAllNotificationsCommand = new DelegateCommand(DeleteAllNotifications);
            ManageAutomaticLicenseSelectionCommand = new DelegateCommand(OpenAutomaticLicenseSelectionManagementScreen);

            // The panel commands do not raise the events directly: they send a PanelRequest, so a
            // command and a request sent from elsewhere take the same OnPanelRequest path.
            OpenPanelCommand =  new DelegateCommand<MainWindowPanels>(panel => _mediator.Send(new PanelRequest { Panel = panel, Operation = PanelOperation.Open }));
            ClosePanelCommand = new DelegateCommand<MainWindowPanels>(panel => _mediator.Send(new PanelRequest { Panel = panel, Operation = PanelOperation.Close }));
            TogglePanelCommand = new DelegateCommand<MainWindowPanels>(panel => _mediator.Send(new PanelRequest { Panel = panel, Operation = PanelOperation.Toggle }));

            #endregion

            Notifications = new ObservableCollection<NotificationViewModel>();
            SearchBarViewModel = serviceProvider.GetRequiredService<SearchBarViewModel>();
            ApplyTheme();
            // Only the Licenses page is built eagerly, because UpdateCurrentPage indexes _pages
            // directly and needs it present. Its index in TabPages is 0, equal to the default
            // _selectedIndex, so the tab setter returns early and no NavigationRequest is sent
            // during construction.
            _pages = new Dictionary<AppPage, Page>
            {
                [AppPage.Licenses] = Page.Create<Views.Controls.LicensesPage>(serviceProvider.GetRequiredService<LicensesViewModel>())
            };
            UpdateCurrentPage(AppPage.Licenses);
            IsLoadingPage = false;
        }

        public void ReloadNotifications()
        {
            try
            {
                // Rebuilds the list from the repository, replacing every view model, then
                // refreshes the badge properties. Any exception is swallowed, so a failed read
                // leaves the list as far as it was filled and the badges unrefreshed.
                var notificationRepository = _repositoryFactory.CreateNotificationRepository();
                Notifications.Clear();
                foreach (var notification in notificationRepository.GetAll())
                {
                    Notifications.Add(NotificationHelper.ToViewModel(notification, _mediator));
                }

                RefreshNotificationsBindings();
            }
            catch
            {
            }
        }

        public bool IsSettingsPanelOpen { get; private set; }

        /// <summary>
        /// Called by the host when the settings panel opens or closes.
        /// </summary>
        public void UpdateSettingsPanelOpenStatus(bool isOpen)
        {
            IsSettingsPanelOpen = isOpen;
            OnPropertyChanged(nameof(IsSettingsPanelOpen));
        }

        public void AddNotification(Notification notification)
        {
            // Goes through the same path as a mediator AddNotificationRequest, so the add is
            // queued on the main thread and this method may return before the item is in the list.
            OnAddNotificationRequest(new AddNotificationRequest { Notification = notification });
        }

        public void ViewNotificationDetails(int notificationId)
        {
            // An Id with no matching notification does nothing.
            var model = Notifications.FirstOrDefault(x => x.Id == notificationId);
            if (model != null)
            {
                ViewNotificationDetails(model);
            }
        }

        #region Helpers

        private void SwitchLicenseManagerView()
        {
            // The tab index is a position in TabPages, so tab order must match that list. A page
            // that is no tab (the home page) leaves no tab selected (-1) and sends nothing.
            if (SelectedTabIndex >= 0)
            {
                _mediator.Send(new NavigationRequest { Page = TabPages[SelectedTabIndex] });
            }
        }

        private void RefreshNotificationsBindings()
        {
            // These four properties are computed from Notifications and raise nothing on their
            // own, so they are announced after each bulk change to the list.
            OnPropertyChanged(nameof(AnyUnreadErrorNotifications));
            OnPropertyChanged(nameof(AnyUnreadWarningNotifications));
            OnPropertyChanged(nameof(NewNotificationsCountString));
            OnPropertyChanged(nameof(HasNewNotifications));
        }

        private void UpdateNavigationStatus(object sender, ServiceStatus e)
        {
            OnPropertyChanged(nameof(CanNavigate));
        }

        private void OnNavigationRequest(NavigationRequest e)
        {
            // While the driver is not alive any request is redirected to the Malfunction page,
            // which is loaded if needed.
            if (CanNavigate)
            {
                NavigateTo(e);
            }
            else
            {
                NavigateTo(new NavigationRequest { Page = AppPage.Malfunction });
            }
        }

        private void NavigateTo(NavigationRequest navigationRequest, bool canLoadPage = true)
        {
            // A cached page is shown at once. Otherwise the page is loaded asynchronously and this
            // method returns without waiting; the load calls back with canLoadPage false, so a
            // page that still cannot be built ends in the error branch instead of another load.
            if (IsNavigationPageAlreadyLoaded(navigationRequest.Page))
            {
                UpdateCurrentPage(navigationRequest.Page);
            }
            else if (canLoadPage)
            {
                TryLoadNavigationPageAsync(navigationRequest).ConfigureAwait(false);
            }
            else
            {
                // Reached only on that second pass, when GetViewModel or CreatePage gave null, as
                // for an AppPage with no case in their switches; it records an error notification
                // and a log entry and leaves the current page unchanged.
                var notificationRepository = _repositoryFactory.CreateNotificationRepository();
                var content = $"Requested page {navigationRequest.Page} does not exist";
                notificationRepository.CreateGenericError(DateTime.Now, content,
                    new NotificationDetailsError
                    {
                        ErrorCode = "AppNav",
                        Description = content
                    });
                Log.For(this).Error("AppNav - Requested page {page} does not exist", navigationRequest.Page);
            }
        }

        private bool IsNavigationPageAlreadyLoaded(AppPage appPage)
        {
            return _pages.ContainsKey(appPage);
        }

        private async Task TryLoadNavigationPageAsync(NavigationRequest navigationRequest)
        {
            // The view model is resolved on a thread-pool thread, while the page, a UI element, is
            // created through the main-thread dispatcher; the final NavigateTo also runs on the
            // main thread, where it sets the bound page and tab properties.
            IsLoadingPage = true;
            var viewModel = await Task.Run(() => GetViewModel(navigationRequest.Page));
            if (viewModel != null)
            {
                var page = await _mainThreadDispatcher.RunAsync(() => CreatePage(navigationRequest.Page, viewModel));
                if (page != null)
                {
                    _pages[navigationRequest.Page] = page;
                }
            }
            await _mainThreadDispatcher.RunAsync(() => NavigateTo(navigationRequest, false));
            IsLoadingPage = false;
        }

        /// <summary>
        /// Returns null for pages with no case, which TryLoadNavigationPageAsync treats as nothing
        /// to cache.
        /// </summary>
        private BaseViewModel GetViewModel(AppPage appPage) => appPage switch
        {
            AppPage.HomePage => _serviceProvider.GetRequiredService<HomePageViewModel>(),
            AppPage.Licenses => _serviceProvider.GetRequiredService<LicensesViewModel>(),
            AppPage.ActivateLicense => _serviceProvider.GetRequiredService<ActivationViewModel>(),
            AppPage.TransferLicense => _serviceProvider.GetRequiredService<KeyTransferViewModel>(),
            AppPage.Malfunction => _serviceProvider.GetRequiredService<MalfunctionViewModel>(),
            AppPage.ActivationSuccess => _serviceProvider.GetRequiredService<ActivationSucceededViewModel>(),
            AppPage.ActivationProgress => _serviceProvider.GetRequiredService<ActivationProgressIndicatorViewModel>(),
            AppPage.NetworkConfiguration => _serviceProvider.GetRequiredService<NetworkConfigurationViewModel>(),
            _ => null
        };

        /// <summary>
        /// Lists the same pages as GetViewModel; a page with a view model but no case here gives
        /// null and is not cached.
        /// </summary>
        private Page CreatePage(AppPage appPage, BaseViewModel viewModel) => appPage switch
        {
            AppPage.HomePage => Page.Create<HomePage>(viewModel),
            AppPage.Licenses => Page.Create<Views.Controls.LicensesPage>(viewModel),
            AppPage.ActivateLicense => Page.Create<ActivationView>(viewModel),
            AppPage.TransferLicense => Page.Create<KeyTransferView>(viewModel),
            AppPage.Malfunction => Page.Create<MalfunctionView>(viewModel),
            AppPage.ActivationSuccess => Page.Create<ActivationSucceededControl>(viewModel),
            AppPage.ActivationProgress => Page.Create<ActivationProgressIndicatorControl>(viewModel),
            AppPage.NetworkConfiguration => Page.Create<NetworkConfigurationView>(viewModel),
            _ => null
        };

        private void OnHighlightRequest(HighlightRequest request)
        {
            // A blank element name does nothing. Otherwise the work is invoked at Loaded priority
            // on the page's dispatcher, so it runs after pending layout and render work.
            if (!string.IsNullOrWhiteSpace(request.ElementToHighlight))
            {
                SelectedPage.Content.Dispatcher.Invoke(() =>
                {
                    ExecuteHighlightRequest(request);
                }, System.Windows.Threading.DispatcherPriority.Loaded);
            }
        }

        private void OnRemoveUiNotificationsRequest(RemoveUiNotificationsRequest request)
        {
            // ToList takes a snapshot first, since removing from the collection while enumerating
            // it would throw; Ids not present are ignored.
            foreach (var notification in Notifications.Where(x => request.Ids.Contains(x.Id)).ToList())
            {
                Notifications.Remove(notification);
            }
        }

        private void OnAddNotificationRequest(AddNotificationRequest request)
        {
            // The add is queued on the main thread and not awaited; the badges are refreshed there,
            // after the new item is present.
            _mainThreadDispatcher.RunAsync(() =>
            {
                Notifications.Add(NotificationHelper.ToViewModel(request.Notification, _mediator));
                RefreshNotificationsBindings();
            });
        }

        private void OnOpenNotificationRequest(OpenNotificationRequest request)
        {
            ViewNotificationDetails(request.NotificationId);
        }

        private void OnPanelRequest(PanelRequest request)
        {
            // Any panel other than Settings maps to the notifications events, and any operation
            // other than Open or Close maps to Toggle; with no subscriber the request has no
            // effect.
            var settings = request.Panel == MainWindowPanels.Settings;
            var handler = request.Operation switch
            {
                PanelOperation.Open => settings ? SettingsPanelOpened : NotificationsPanelOpened,
                PanelOperation.Close => settings ? SettingsPanelClosed : NotificationsPanelClosed,
                _ => settings ? SettingsPanelToggle : NotificationsPanelToggle
            };
            handler?.Invoke(this, EventArgs.Empty);
        }

        public void ExecuteHighlightRequest(HighlightRequest request)
        {
            // The element is found by its displayed text in the current page; scrolling happens
            // only when asked for and something was found, while the highlight is attempted either
            // way.
            var searchedItem = ControlHelper.FindByText(SelectedPage.Content, request.ElementToHighlight);

            if (request.ScrollToElement && searchedItem != null)
            {
                ControlHelper.BringIntoCenterOfView(searchedItem);
            }

            HighlightItem(request, searchedItem);
        }

        private void HighlightItem(HighlightRequest request, System.Windows.Controls.TextBlock searchedItem)
        {
            // Only the Border method does anything; it needs the AnimationBorderHighlight
            // storyboard in the main window's resources and an element tagged with the searched
            // text, and returns quietly if either is missing.
            if (request.HighlightMethod == HighlightMethod.Border)
            {
                if (Application.Current.MainWindow.TryFindResource("AnimationBorderHighlight") is not Storyboard animation)
                {
                    return;
                }

                var border = ControlHelper.FindByTag(SelectedPage.Content, request.ElementToHighlight);
                if (border == null)
                {
                    return;
                }

                border.BeginStoryboard(animation);
            }
        }

        private void ApplyTheme()
        {
            // Empties the application's merged and direct resource dictionaries and the shared
            // dictionary cache, then reapplies the main window's template when a window exists.
            Application.Current.Resources.MergedDictionaries.Clear();
            Application.Current.Resources.Clear();
            SharedResourceDictionary.SharedDictionaries.Clear();
            Application.Current.MainWindow?.OnApplyTemplate();
        }

        /// <summary>
        /// Shows dialog with specific content template
        /// </summary>
        /// <param name="model">Shared notification model data</param>
        private void ViewNotificationDetails(NotificationViewModel model)
        {
            var notificationRepository = _repositoryFactory.CreateNotificationRepository();
            // The notification is marked read and the list rebuilt before the dialog opens, so the
            // unread badges are already updated while it shows.
            notificationRepository.MarkAsRead(model.Id, true);

            ReloadNotifications();

            Dialog dialog = null;

            // The dialog is chosen by the simple type name of Details; null Details or an unlisted
            // type falls back to the generic details view.
            switch (model.Details?.GetType().Name)
            {
                case nameof(NotificationDetailsExpiration):
                    dialog = new NotificationDetailsLicenseExpiryView();
                    break;
                case nameof(NotificationDetailsLicenseRemove):
                    dialog = new NotificationDetailsLicenseRemoveView();
                    break;
                case nameof(NotificationDetailsLicenseAdded):
                    dialog = new NotificationDetailsLicenseAddedView();
                    break;
                case nameof(NotificationDetailsLicenseUpdate):
                    dialog = new NotificationDetailsLicenseUpdatedView();
                    break;
                case nameof(NotificationDetailsError):
                    dialog = new NotificationDetailsErrorView();
                    break;
                default:
                    dialog = new NotificationDetailsView();
                    break;
            }

            dialog.DataContext = model;
            // The view model's Closed event closes the dialog, letting a close action in the bound
            // view end the modal ShowDialog call below.
            model.Closed += (s, e) =>
            {
                dialog.Close();
            };

            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Removes notification
        /// </summary>
        /// <param name="model">Notification to be removed</param>
        private void DeleteNotification(NotificationViewModel model)
        {
            // Both deletions go to the repository first and then rebuild the list from it, which
            // also refreshes the badges.
            _repositoryFactory.CreateNotificationRepository().Remove(model.Id);
            ReloadNotifications();
        }

        /// <summary>
        /// Removes all notifications
        /// </summary>
        private void DeleteAllNotifications()
        {
            _repositoryFactory.CreateNotificationRepository().Clear();
            ReloadNotifications();
        }

        /// <summary>
        /// Opens manage license selection screen.
        /// </summary>
        private void OpenAutomaticLicenseSelectionManagementScreen()
        {
            var viewModel = _serviceProvider.GetRequiredService<ManageLicenseSelectionViewModel>();

            Dialog dialog = new ManageLicenseSelectionWindow
            {
                Owner = Application.Current.MainWindow
            };

            // The close command is wired to the dialog before the data context is set, so the
            // close button's binding reads it (CloseCommand raises no change).
            viewModel.CloseCommand = new DelegateCommand(dialog.Close);
            dialog.DataContext = viewModel;

            // Blocks until the window is closed, whether by the view model's CloseCommand or
            // otherwise.
            dialog.ShowDialog();
        }

        public bool IsLoadingPage
        {
            get => _isLoadingPage;
            set
            {
                if (_isLoadingPage == value)
                {
                    return;
                }
                _isLoadingPage = value;
                OnPropertyChanged();
            }
        }
        private void UpdateCurrentPage(AppPage page)
        {
            // The dictionary indexer throws for a page not cached, so callers reach here only for
            // Licenses or after IsNavigationPageAlreadyLoaded. The tab index is the page's
            // position in TabPages, or -1 for a page not in it such as HomePage; a changed index
            // sends a NavigationRequest for the same, now cached, page, which lands here again
            // with an equal index and stops.
            SelectedPage = _pages[page];
            SelectedTabIndex = Array.IndexOf(TabPages, page);
        }

        #endregion
    }
}
