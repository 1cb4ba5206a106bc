using System.Windows;
using System.Windows.Controls;

namespace VELNONOR.Licensing.ManagerTool
{
    /// <summary>
    /// The window shown when the tool is started by hand: the tool does its work for a licensed
    /// application that starts it with -NOGUI and talks JSON-RPC over its standard streams.
    /// </summary>
    public class MainWindow : Window
    {
        public MainWindow()
        {
            Title = "VELNONOR Licensing Manager Tool";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Content = new TextBlock
            {
                Margin = new Thickness(20),
                Text = "This tool is started by a licensed application with -NOGUI and answers JSON-RPC requests\n" +
                       "(handshake, init, loginProduct, showManager, logout, logoutAll, updateFromString, shutDown)\n" +
                       "on its standard input and output, one message a line."
            };
        }
    }
}
