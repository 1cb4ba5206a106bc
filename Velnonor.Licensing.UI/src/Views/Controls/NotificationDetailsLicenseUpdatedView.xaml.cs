/*
 * Dialog subclass whose only code is the constructor loading its markup through
 * InitializeComponent.
 */
namespace Velnonor.Licensing.UI.Views.Controls
{
    using VELNONOR.Presentation.Controls;

    public partial class NotificationDetailsLicenseUpdatedView : Dialog
    {
        public NotificationDetailsLicenseUpdatedView()
        {
            this.InitializeComponent();
        }
    }
}
