/*
 * Code-behind for the first offline activation step; it only loads the XAML.
 */
using System.Windows.Controls;

namespace Velnonor.Licensing.UI.Views.Controls
{
    /// <summary>
    /// Interaction logic for OfflineActivationStepOneView.xaml
    /// </summary>
    public partial class OfflineActivationStepOneView : UserControl
    {
        public OfflineActivationStepOneView()
        {
            InitializeComponent();
        }
    }
}
