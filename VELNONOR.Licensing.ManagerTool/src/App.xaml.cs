/*
 * Picks the startup mode from the command line: if the first argument is exactly "-NOGUI" it runs
 * the RPC server loop and shuts the application down once that loop returns; otherwise it opens
 * the main window.
 */
using VELNONOR.Licensing.ManagerTool.RPC;
using System.Windows;

namespace VELNONOR.Licensing.ManagerTool
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void OnStartUp (object sender, StartupEventArgs e)
        {
            if (e.Args.Length != 0 && e.Args [0] == "-NOGUI")
            {
                RPCServer s = new RPCServer();
                // Start the RPCServer and main loop
                s.MainLoop();
                Current.Shutdown();
            }
            else
            {
                MainWindow main = new MainWindow();
                main.Show();
            }
        }
    }
}
