/*
 * Code-behind for a Dialog subclass whose constructor only loads its XAML content.
 */
namespace Velnonor.Licensing.UI.Views.Controls
{
    using VELNONOR.Presentation.Controls;

    public partial class NotificationDetailsLicenseExpiryView : Dialog
    {
        public NotificationDetailsLicenseExpiryView()
        {
            this.InitializeComponent();
        }
    }
}
