/*
 * WPF user control with no code-behind logic beyond loading its XAML in the constructor.
 */
namespace Velnonor.Licensing.UI.Views.Controls.Notifications
{
    using System.Windows.Controls;

    public partial class Notifications : UserControl
    {
        public Notifications()
        {
            this.InitializeComponent();
        }
    }
}
