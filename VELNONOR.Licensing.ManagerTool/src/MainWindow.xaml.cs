using System.Windows;

namespace VELNONOR.Licensing.ManagerTool
{
    /// <summary>
    /// The window shown when the tool is started by hand: the tool does its work for a licensed
    /// application that starts it with -NOGUI and talks JSON-RPC over its standard streams.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
