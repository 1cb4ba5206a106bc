/*
 * Dialog whose code-behind closes it from a button click handler and filters typed text so that a
 * field accepts only digits.
 */
namespace Velnonor.Licensing.UI.Views.Controls
{
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Input;
    using VELNONOR.Presentation.Controls;

    public partial class ReturnLicenseView : Dialog
    {
        public ReturnLicenseView()
        {
            this.InitializeComponent();
        }

        private void DurationPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            // Marking the event handled cancels the input: "42" passes, while "4a" or "-" contains
            // a non-digit and is dropped.
            e.Handled = regex.IsMatch(e.Text);
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
