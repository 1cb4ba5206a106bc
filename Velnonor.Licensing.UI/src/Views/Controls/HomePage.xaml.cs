using System.Windows.Controls;

namespace Velnonor.Licensing.UI.Views.Controls
{
    /// <summary>
    /// Interaction logic for HomePage.xaml
    /// </summary>
    public partial class HomePage : UserControl
    {
        /// <summary>
        /// Builds the tile page; each tile only binds a command, so the data context must supply
        /// the four navigation commands.
        /// </summary>
        public HomePage()
        {
            InitializeComponent();
        }
    }
}
