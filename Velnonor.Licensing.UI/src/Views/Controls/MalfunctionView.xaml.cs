/*
 * Shows a malfunction view whose instruction sentence is built at load time from localized
 * resource strings around a clickable link. Clicking the link reads a knowledge-base URL from the
 * MalfunctionViewModel in the DataContext. It passes that URL, with the current two-letter
 * language code, to UrlManagerHelper.GetKbUrlByCulture and opens the result through the shell.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Diagnostics;
using System.Globalization;
using Velnonor.Licensing.UI.ViewModels;
using Velnonor.Licensing.Core.Helpers;

namespace Velnonor.Licensing.UI.Views.Controls;

/// <summary>
/// Interaction logic for MalfunctionView.xaml
/// </summary>
public partial class MalfunctionView : UserControl
{
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="MalfunctionView" />
    /// class.
    /// </summary>
    public MalfunctionView()
    {
        this.InitializeComponent();
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Clears the inlines first, so a repeated Loaded event rebuilds the sentence instead of adding
    /// a second copy; the order is part one, space, link, space, part two.
    /// </summary>
    private void OnLoadInstructions(object sender, RoutedEventArgs e)
    {
        this.Instructions.Inlines.Clear();
        var link = new Hyperlink();
        link.Click += this.OnNavigate;
        link.Inlines.Add(Velnonor.Licensing.I18n.Properties.Resources.LicensingWizard_InstructionsLinkText);
        this.Instructions.Inlines.Add(Velnonor.Licensing.I18n.Properties.Resources.LicensingWizard_InstructionsPartOne);
        this.Instructions.Inlines.Add(" ");
        this.Instructions.Inlines.Add(link);
        this.Instructions.Inlines.Add(" ");
        this.Instructions.Inlines.Add(Velnonor.Licensing.I18n.Properties.Resources.LicensingWizard_InstructionsPartTwo);
    }

    private void OnNavigate(object sender, RoutedEventArgs e)
    {
        // The DataContext must be a MalfunctionViewModel when the link is clicked, because the
        // result is dereferenced without a check.
        var model = this.DataContext as MalfunctionViewModel;
        var url = model!.LicensingKbHaspDriverUrl;
        // Two-letter code of the current culture, e.g. "de", handed to the helper together with
        // the URL.
        string culture = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        // UseShellExecute lets the system open the URL with its default handler instead of
        // starting it as an executable.
        Process.Start(new ProcessStartInfo(UrlManagerHelper.GetKbUrlByCulture(url, culture))
        {
            UseShellExecute = true,
            Verb = "open"
        });
        // Marks the click as handled so it does not bubble further.
        e.Handled = true;
    }

    #endregion
}
