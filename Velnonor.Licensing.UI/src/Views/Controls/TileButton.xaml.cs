/*
 * WPF tile control that exposes its title, description, command and warning settings as dependency
 * properties so that XAML can bind them, while Icon writes straight to the TileIcon image element.
 * Clicks reach the class through OnTileButtonClick, which re-raises them as ButtonClicked with the
 * tile as sender. No other code in the class uses the property values, so their effect on the tile
 * is left to whatever binds to them.
 */
namespace Velnonor.Licensing.UI.Views.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    public partial class TileButton : UserControl
    {
        /// <summary>
        /// Identifies the <see cref="ClickButton"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty ClickButtonProperty =
            DependencyProperty.Register(nameof(ClickButton), typeof(ICommand), typeof(TileButton), new UIPropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="Warning"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty WarningProperty =
            DependencyProperty.Register(nameof(Warning), typeof(bool), typeof(TileButton), new UIPropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="WarningText"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty WarningTextProperty =
            DependencyProperty.Register(nameof(WarningText), typeof(string), typeof(TileButton), new UIPropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="WarningBackground"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty WarningBackgroundProperty =
            DependencyProperty.Register(nameof(WarningBackground), typeof(Color), typeof(TileButton), new UIPropertyMetadata(default(Color)));

        /// <summary>
        /// Identifies the <see cref="WarningForeground"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty WarningForegroundProperty =
            DependencyProperty.Register(nameof(WarningForeground), typeof(Brush), typeof(TileButton), new UIPropertyMetadata(null));

        /// <summary>
        ///  Identifies the <see cref="Title"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(TileButton), new UIPropertyMetadata(null));

        /// <summary>
        ///  Identifies the <see cref="Description"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(nameof(Description), typeof(string), typeof(TileButton), new UIPropertyMetadata(null));

        /// <summary>
        /// Raised only by OnTileButtonClick. The sender is the tile itself rather than the inner
        /// element that was clicked, and the routed click arguments are passed on as EventArgs.
        /// </summary>
        public event EventHandler ButtonClicked;

        public TileButton()
        {
            // Builds the XAML tree, including the TileIcon element that the Icon property reads
            // and writes.
            this.InitializeComponent();
        }

        /// <summary>
        /// A plain CLR property rather than a dependency property, so it cannot be a binding target
        /// or set by a style; a literal value in XAML still works.
        /// </summary>
        public ImageSource Icon
        {
            get { return this.TileIcon.Source; }
            set { this.TileIcon.Source = value; }
        }

        /// <summary>
        /// The command is only stored here; nothing in this class executes it or queries
        /// CanExecute.
        /// </summary>
        public ICommand ClickButton
        {
            get { return (ICommand)this.GetValue(ClickButtonProperty); }
            set { this.SetValue(ClickButtonProperty, value); }
        }

        public bool Warning
        {
            // The unboxing cast is valid because the property is registered with the non-null
            // default false.
            get { return (bool)this.GetValue(WarningProperty); }
            set { this.SetValue(WarningProperty, value); }
        }

        public string WarningText
        {
            get { return (string)this.GetValue(WarningTextProperty); }
            set { this.SetValue(WarningTextProperty, value); }
        }

        /// <summary>
        /// Typed as Color, not as a Brush like WarningForeground; default(Color) has alpha 0, so an
        /// unset warning background is fully transparent.
        /// </summary>
        public Color WarningBackground
        {
            get { return (Color)this.GetValue(WarningBackgroundProperty); }
            set { this.SetValue(WarningBackgroundProperty, value); }
        }

        public Brush WarningForeground
        {
            get { return (Brush)this.GetValue(WarningForegroundProperty); }
            set { this.SetValue(WarningForegroundProperty, value); }
        }

        public string Title
        {
            get { return (string)this.GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }

        public string Description
        {
            get { return (string)this.GetValue(DescriptionProperty); }
            set { this.SetValue(DescriptionProperty, value); }
        }

        /// <summary>
        /// The null-conditional call means that with no subscribers the click is ignored.
        /// </summary>
        private void OnTileButtonClick(object sender, RoutedEventArgs e) => ButtonClicked?.Invoke(this, e);
    }
}
