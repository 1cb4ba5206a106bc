using System.Windows.Controls;

namespace Velnonor.Licensing.UI.Views.Controls
{
    /// <summary>
    /// Interaction logic for OnlineActivationControl.xaml
    /// </summary>
    public partial class OnlineActivationControl : UserControl
    {
        /// <summary>
        /// The online activation control only loads its markup and holds no logic of its own.
        /// </summary>
        public OnlineActivationControl()
        {
            InitializeComponent();
        }
    }
}
