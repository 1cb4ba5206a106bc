using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Velnonor.Licensing.UI.Views.Controls;

/// <summary>
/// Interaction logic for LargeTileButton.xaml
/// </summary>
public partial class LargeTileButton : UserControl
{
    #region Events

    /// <summary>
    /// Occurs when [button clicked].
    /// </summary>
    public event EventHandler? ButtonClicked;
    #endregion

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="LargeTileButton" /> class.
    /// </summary>
    public LargeTileButton()
    {
        // Loads the tile layout; the properties below depend on its named elements existing.
        this.InitializeComponent();
    }

    #endregion
    #region Properties

    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    public string Description
    {
        // Kept in the TileDescription text block, not a dependency property, so bindings cannot
        // target it.
        set => this.TileDescription.Text = value;
        get => this.TileDescription.Text;
    }

    /// <summary>
    /// Sets the title.
    /// </summary>
    public string Title
    {
        // Writes straight to TileTitle; the getter is public as well.
        set => this.TileTitle.Text = value;
        get => this.TileTitle.Text;
    }

    /// <summary>
    /// Stored in TileIcon.Source; assign from code or as a fixed XAML value rather than through a
    /// binding.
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
        // Re-raised with the tile as sender instead of the inner button.
        ButtonClicked?.Invoke(this, e);
    }

    #endregion
}
