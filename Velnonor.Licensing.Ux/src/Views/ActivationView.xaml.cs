/*
 * Code-behind for a window that opens centered on screen and closes on Escape, and whose expander
 * swaps its header between the localized more-options and less-options texts as it opens and
 * closes.
 */
using System.Windows;
using System.Windows.Input;
using Velnonor.Licensing.Ux.Properties;

namespace Velnonor.Licensing.Ux.Views
{
    /// <summary>
    /// Interaction logic for ActivationView.xaml
    /// </summary>
    public partial class ActivationView
    {
        #region Ctor

        public ActivationView()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        #endregion

        #region EventHandler

        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void Expander_OnExpanded(object sender, RoutedEventArgs e)
        {
            var expander = (System.Windows.Controls.Expander)sender;
            
            expander.Header = Properties.Resources.General_LessOptions;
            
            // The window is 190 high while the expander is open; collapsing it sets the height
            // back to 150.
            Height = 190;
        }

        private void Expander_OnCollapsed(object sender, RoutedEventArgs e)
        {
            var expander = (System.Windows.Controls.Expander)sender;

            expander.Header = Properties.Resources.General_MoreOptions;

            Height = 150;
        }
        #endregion

    }
}
