/*
 * Code-behind for the third offline activation step; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Velnonor.Licensing.UI.Views.Controls
{
    /// <summary>
    /// Interaction logic for OfflineActivationStepThreeView.xaml
    /// </summary>
    public partial class OfflineActivationStepThreeView : UserControl
    {
        public OfflineActivationStepThreeView()
        {
            InitializeComponent();
        }
    }
}
