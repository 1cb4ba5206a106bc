using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Velnonor.Licensing.UI.Views.Controls;

/// <summary>
/// Interaction logic for HorizontalTileButton.xaml
/// </summary>
public partial class HorizontalTileButton : UserControl
{
    #region Events

    /// <summary>
    /// Occurs when [button clicked].
    /// </summary>
    public event EventHandler? ButtonClicked;
    #endregion

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="HorizontalTileButton" /> class.
    /// </summary>
    public HorizontalTileButton()
    {
        // Loads the tile layout; the Title, Description and Icon properties read and write its
        // named elements, so they fail before this runs.
        this.InitializeComponent();
    }

    #endregion
    #region Properties

    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    public string Description
    {
        // Stored directly in the TileDescription text block rather than in a dependency property,
        // so it cannot be a binding target.
        set => this.TileDescription.Text = value;
        get => this.TileDescription.Text;
    }

    /// <summary>
    /// Sets the title.
    /// </summary>
    public string Title
    {
        // Writes straight to TileTitle; despite the summary the getter is public too.
        set => this.TileTitle.Text = value;
        get => this.TileTitle.Text;
    }

    /// <summary>
    /// Stored in TileIcon.Source; not a dependency property, so it is set from code or as a plain
    /// XAML value, not bound.
    /// </summary>
    public ImageSource Icon
    {
        set => this.TileIcon.Source = value;
        get => this.TileIcon.Source;
    }
    #endregion

    #region Event Handlers
    /// <summary>
    /// Called when [button clicked].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
    private void OnTileButtonClick(object sender, RoutedEventArgs e)
    {
        // Re-raised with the tile itself as sender, so subscribers see the tile rather than the
        // inner button.
        ButtonClicked?.Invoke(this, e);
    }

    #endregion
}
