/*
 * Dialog subclass whose code-behind only loads its XAML content in the constructor.
 */
namespace Velnonor.Licensing.UI.Views.Controls.Settings
{
    using VELNONOR.Presentation.Controls;

    public partial class ManageLicenseSelectionWindow : Dialog
    {
        public ManageLicenseSelectionWindow()
        {
            this.InitializeComponent();
        }
    }
}
