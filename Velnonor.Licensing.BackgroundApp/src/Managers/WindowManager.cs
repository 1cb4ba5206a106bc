/*
 * Opens WPF windows on the application's dispatcher and tracks them by generated id, so a caller
 * on any thread gets the id at once. Each id is first reserved with a null value. The window is
 * created later and stored only if that reservation is still there. A closed window's entry is
 * removed through its view model's WindowId.
 */
using Velnonor.Licensing.Service.Library.Interfaces;
using Velnonor.Licensing.UI.ViewModels;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Velnonor.Licensing.BackgroundApp.Managers
{
    internal class WindowManager
    {
        /// <summary>
        /// A null value marks a reserved id whose window has not yet been created on the
        /// dispatcher.
        /// </summary>
        private ConcurrentDictionary<Guid, Window> _windows;
        
        private readonly Dispatcher _dispatcher;
        private readonly IAppToServerFactory _appToServerFactory;
        public WindowManager(AppManager appManager, IAppToServerFactory appToServerFactory)
        {
            _windows = new ConcurrentDictionary<Guid, Window>();
            _dispatcher = appManager.App.Dispatcher;
            _appToServerFactory = appToServerFactory;
        }

        public Guid StartNewWindow<WindowType, DataContext>(Guid clientId, Action<WindowType> initializer = null) where WindowType : Window, new() where DataContext : BaseViewModel
        {
            Guid windowId = Guid.Empty;
            // The loop repeats only while a freshly generated Guid is already a key.
            while(true)
            {
                windowId = Guid.NewGuid();
                if(_windows.TryAdd(windowId, null))
                {
                    break;
                }
            }
            
            // Task.Run plus Invoke returns to the caller without waiting, so GetWindow can return
            // null for this id until the dispatcher has run this block.
            Task.Run(() =>
            {
                _dispatcher.Invoke(() =>
                {
                    var window = new WindowType();
                    // TryUpdate fails when CloseWindow has removed the reservation in the
                    // meantime. The new window is then closed before any initialization.
                    if (!_windows.TryUpdate(windowId, window, null))
                    {
                        window.Close();
                        return;
                    }

                    initializer?.Invoke(window);

                    // The initializer runs before this cast and may set the DataContext. After it
                    // runs, DataContext must be a BaseViewModel or the cast throws.
                    var ctx = (BaseViewModel)window.DataContext;
                    ctx.WindowId = windowId;
                    ctx.ClientId = clientId;
                    ctx.AppToServerClient = _appToServerFactory.CreateClient();
                    window.Closed += OnWindowClosed;
                    window.Show();
                    window.Activate();
                });
            });

            return windowId;
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {
            var window = (Window)sender;
            var context = (BaseViewModel)(window.DataContext);
            _windows.Remove(context.WindowId, out var w);
        }

        public Window GetWindow(Guid id)
        {
            if (!_windows.ContainsKey(id))
            {
                return null;
            }

            return _windows[id];
        }

        public void CloseWindow(Guid id)
        {
            if (!_windows.ContainsKey(id))
            {
                return;
            }

            // A window that is still only reserved is stored as null here; its reservation is then
            // removed so the window is never created.
            var window = _windows[id];
            if (window == null)
            {
                // Removing the null pair succeeds only while the window is still uncreated. If it
                // fails, the window was stored in between and is read again so that it can be
                // closed.
                if (_windows.TryRemove(new KeyValuePair<Guid, Window>(id, null)))
                {
                    return;
                }
                if (!_windows.TryGetValue(id, out window) || window == null)
                {
                    return;
                }
            }

            if(window.Dispatcher.CheckAccess())   //if calling thread == thread of window => direct call to close, avoids possible deadlock
            {
                window.Close();
            }
            else
            {
                window.Dispatcher.Invoke(DispatcherPriority.Send, new ThreadStart(window.Close));
            }
        }
    }
}
