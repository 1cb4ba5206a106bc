/*
 * A tile control like the horizontal and large tiles, with five bindable dependency properties
 * added. These are a ClickButton command plus warning settings (flag, text, background color and
 * foreground brush), which default to null, false, null, default(Color) and null. The class only
 * stores these values: nothing here executes the command or reads the warning settings. Title,
 * Description and Icon are pass-throughs to named elements, and clicks are re-raised as
 * ButtonClicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Velnonor.Licensing.Ux.Views.Controls
{
    /// <summary>
    /// Interaction logic for TileButton.xaml
    /// </summary>
    public partial class TileButton : UserControl
    {
        //
        // Summary:
        //     Identifies the TileButton.ClickButton dependency property.
        public static readonly DependencyProperty ClickButtonProperty = DependencyProperty.Register("ClickButton", typeof(ICommand), typeof(TileButton), new UIPropertyMetadata(null));
        //
        // Summary:
        //     Identifies the TileButton.Warning dependency property.
        public static readonly DependencyProperty WarningProperty = DependencyProperty.Register("Warning", typeof(bool), typeof(TileButton), new UIPropertyMetadata(false));
        //
        // Summary:
        //     Identifies the TileButton.WarningText dependency property.
        public static readonly DependencyProperty WarningTextProperty = DependencyProperty.Register("WarningText", typeof(string), typeof(TileButton), new UIPropertyMetadata(null));
        //
        // Summary:
        //     Identifies the TileButton.WarningBackground dependency
        //     property.
        public static readonly DependencyProperty WarningBackgroundProperty = DependencyProperty.Register("WarningBackground", typeof(Color), typeof(TileButton), new UIPropertyMetadata(default(Color)));
        //
        // Summary:
        //     Identifies the TileButton.WarningForeground dependency property.
        public static readonly DependencyProperty WarningForegroundProperty = DependencyProperty.Register("WarningForeground", typeof(Brush), typeof(TileButton), new UIPropertyMetadata(null));

        /// <summary>
        /// These accessors only call GetValue and SetValue; bindings, styles and XAML set the
        /// property system directly, so any logic added to the accessors would not run for them.
        /// </summary>
        public ICommand ClickButton
        {
            get { return ((ICommand)GetValue(ClickButtonProperty)); }
            set { SetValue(ClickButtonProperty, value); }
        }

        public bool Warning
        {
            get { return ((bool)GetValue(WarningProperty)); }
            set { SetValue(WarningProperty, value); }
        }

        public string WarningText
        {
            get { return ((string)GetValue(WarningTextProperty)); }
            set { SetValue(WarningTextProperty, value); }
        }

        /// <summary>
        /// Typed as a Color, unlike WarningForeground which is a Brush, so it must be wrapped in a
        /// brush before it can paint anything.
        /// </summary>
        public Color WarningBackground
        {
            get { return ((Color)GetValue(WarningBackgroundProperty)); }
            set { SetValue(WarningBackgroundProperty, value); }
        }

        public Brush WarningForeground
        {
            get { return ((Brush)GetValue(WarningForegroundProperty)); }
            set { SetValue(WarningForegroundProperty, value); }
        }

        public TileButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unlike the dependency properties above, these write straight into named elements, so
        /// they cannot be bound and throw if used before InitializeComponent.
        /// </summary>
        public string Description 
        { 
            get { return TileDescription.Text; } 
            set { TileDescription.Text = value; } 
        }

        public string Title 
        { 
            get { return TileTitle.Text; } 
            set { TileTitle.Text = value; } 
        }

        public ImageSource Icon 
        { 
            get { return TileIcon.Source; } 
            set { TileIcon.Source = value; } 
        }

        public event EventHandler ButtonClicked;

        /// <summary>
        /// Raises ButtonClicked with the tile as sender; ClickButton is not invoked from this
        /// handler.
        /// </summary>
        private void OnTileButtonClick(object sender, RoutedEventArgs e)
        {
            if (ButtonClicked != null)
                ButtonClicked(this, e);
        }

    }

}
