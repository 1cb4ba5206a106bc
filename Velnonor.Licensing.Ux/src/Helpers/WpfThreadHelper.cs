using System;
using System.Globalization;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace Velnonor.Licensing.Ux.Helpers
{
    /// <summary>
    /// Shows a window modally on its own STA thread, in the given culture and owned by the given
    /// native window, and blocks the caller until the window closes. An exception from the window
    /// is thrown again on the calling thread.
    /// </summary>
    public class WpfThreadHelper
    {
        public void RunWpfWindow(Func<Window> createWindow, string cultureName, IntPtr parentHandle, bool parentHandleValid)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    if (!string.IsNullOrEmpty(cultureName))
                    {
                        var culture = new CultureInfo(cultureName);
                        Thread.CurrentThread.CurrentCulture = culture;
                        Thread.CurrentThread.CurrentUICulture = culture;
                    }

                    Window window = createWindow();
                    if (parentHandleValid)
                    {
                        new WindowInteropHelper(window).Owner = parentHandle;
                    }

                    window.ShowDialog();
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    Dispatcher.CurrentDispatcher.InvokeShutdown();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            thread.Join();

            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }
    }
}
