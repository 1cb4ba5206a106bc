/*
 * Search box code-behind that sends typed text to its binding source on each key release, clears
 * the search when the popup closes, and keeps the popup placed after layout changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velnonor.Licensing.UI.Views.Controls
{
    /// <summary>
    /// Interaction logic for SearchBar.xaml
    /// </summary>
    public partial class SearchBar : UserControl
    {
        public SearchBar()
        {
            InitializeComponent();
        }
        private void SearchTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Pushes the text on every key release rather than waiting for the binding's own
            // update trigger.
            SearchTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void SearchPopup_Closed(object sender, EventArgs e)
        {
            // Clearing the text is followed by an explicit source update, so the bound search text
            // also becomes empty.
            SearchTextBox.Text = string.Empty;
            SearchTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void SearchBarControl_LayoutUpdated(object sender, EventArgs e)
        {
            // Changing the offset and restoring it makes the popup recompute its placement after
            // each layout pass.
            SearchPopup.HorizontalOffset = SearchPopup.HorizontalOffset + 1;
            SearchPopup.HorizontalOffset = SearchPopup.HorizontalOffset - 1;
        }
    }
}
