/*
 * A large tile with the same shape as the horizontal one: Title, Description and Icon read and
 * write named elements from its XAML, and a click is re-raised as ButtonClicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Velnonor.Licensing.Ux.Views.Controls
{
    /// <summary>
    /// Interaction logic for LargeTileButton.xaml
    /// </summary>
    public partial class LargeTileButton : UserControl
    {
        public LargeTileButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These write directly into named elements, so they need InitializeComponent to have run
        /// and cannot be bound.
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
            // The tile, not the inner element, is the sender that handlers see.
            if (ButtonClicked != null)
                ButtonClicked(this, e);
        }

    }
}
