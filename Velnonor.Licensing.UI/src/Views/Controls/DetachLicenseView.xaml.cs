/*
 * A dialog for entering a day count for detaching a license, capped by the view model's
 * MaxDetachDays. A preview handler checks each typed character against the text it would produce.
 * The up and down buttons step the value within bounds. The view model passed to the constructor
 * supplies the upper limit to both paths. Two mouse handlers change the step buttons' text colour
 * while they are pressed.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using VELNONOR.Presentation.Controls;

using Velnonor.Licensing.UI.ViewModels;

namespace Velnonor.Licensing.UI.Views.Controls;

/// <summary>
/// Interaction logic for DetachLicenseView.xaml
/// </summary>
public partial class DetachLicenseView : Dialog
{
    #region Fields

    /// <summary>
    /// Supplies MaxDetachDays, the upper bound for both typed and stepped durations.
    /// </summary>
    private DetachLicenseViewModel _model;

    #endregion

    #region Construction

    /// <summary>
    /// Initializes a new instance of the "DetachLicenseView" class.
    /// </summary>
    public DetachLicenseView(DetachLicenseViewModel model)
    {
        this.InitializeComponent();
        this._model = model;
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Runs before the text box accepts typed input, and setting Handled to true discards the
    /// keystroke, so the box's text changes only when the result passes these checks.
    /// </summary>
    private void DurationPreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        // Matches any run of non-digit characters, so input such as "-" or "a" is refused before
        // the value is even considered.
        var regex = new Regex("[^0-9]+");
        bool isException = regex.IsMatch(e.Text);
        if (!isException)
        {
            // Builds the text as it would look after the keystroke: the selection is removed and
            // the new characters are inserted at its start, e.g. "25" with "5" selected and "0"
            // typed becomes "20".
            string proposedText = this.txtDurationDays.Text
                .Remove(this.txtDurationDays.SelectionStart, this.txtDurationDays.SelectionLength)
                .Insert(this.txtDurationDays.SelectionStart, e.Text);
            // An empty result counts as 0; a value above MaxDetachDays is rejected. Long digit
            // runs beyond int range are rejected as well.
            int proposedValue = 0;
            if ((!string.IsNullOrEmpty(proposedText) && !int.TryParse(proposedText, out proposedValue)) || proposedValue > _model.MaxDetachDays)
            {
                // For example, with MaxDetachDays of 30, typing "5" after "3" gives 35, which
                // exceeds the limit, so the keystroke is blocked.
                isException = true;
            }
        }

        e.Handled = isException;
    }

    /// <summary>
    /// Adds one day unless the value has already reached MaxDetachDays; an empty box counts as 0,
    /// so the first click gives 1.
    /// </summary>
    private void DurationUp_Click(object sender, RoutedEventArgs e)
    {
        int duration = string.IsNullOrEmpty(this.txtDurationDays.Text)?0:int.Parse(this.txtDurationDays.Text);
        if (duration < _model.MaxDetachDays)
        {
            duration++;
            this.txtDurationDays.Text = duration.ToString();
        }
    }
    /// <summary>
    /// Subtracts one day but never goes below 1; at 1 or with an empty box the click does nothing.
    /// </summary>
    private void DurationDown_Click(object sender, RoutedEventArgs e)
    {
        int duration = string.IsNullOrEmpty(this.txtDurationDays.Text)?0:int.Parse(this.txtDurationDays.Text);
        if (duration > 1)
        {
            duration--;
            this.txtDurationDays.Text = duration.ToString();
        }
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        this.Close();
    }

    /// <summary>
    /// Gives pressed feedback on a step button by turning its text light gray; senders that are not
    /// buttons are ignored.
    /// </summary>
    private void Duration_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        Button? btn = sender as Button;
        if (btn is not null)
        {
            btn.Foreground = Brushes.LightGray;
        }
    }

    /// <summary>
    /// Restores the black text that was changed on mouse-down.
    /// </summary>
    private void Duration_PreviewMouseUp(object sender, MouseButtonEventArgs e)
    {
        Button? btn = sender as Button;
        if (btn is not null)
        {
            btn.Foreground = Brushes.Black;
        }
    }

    #endregion
}
