/*
 * User control whose constructor only builds its XAML-defined content.
 */
namespace Velnonor.Licensing.UI.Views.Controls.Settings
{
    using System.Windows.Controls;

    public partial class Settings : UserControl
    {
        public Settings()
        {
            this.InitializeComponent();
        }
    }
}
