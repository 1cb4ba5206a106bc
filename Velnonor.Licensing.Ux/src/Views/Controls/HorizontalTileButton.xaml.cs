/*
 * A horizontal tile whose Title, Description and Icon pass straight through to named elements
 * created by InitializeComponent, and whose click is re-raised as ButtonClicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Velnonor.Licensing.Ux.Views.Controls
{
    /// <summary>
    /// Interaction logic for HorizontalTileButton.xaml
    /// </summary>
    public partial class HorizontalTileButton : UserControl
    {
        public HorizontalTileButton() 
        {
            InitializeComponent();
        }

        /// <summary>
        /// Plain CLR wrappers rather than dependency properties, so they cannot be bound, and they
        /// throw if used before InitializeComponent has run.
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

        private void OnTileButtonClick(object sender, RoutedEventArgs e)
        {
            // Passes this instead of the inner sender, so handlers receive the tile itself along
            // with the original RoutedEventArgs.
            if (ButtonClicked != null)
                ButtonClicked(this, e);
        }

    }
}
