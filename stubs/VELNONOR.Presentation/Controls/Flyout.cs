// Stand-in for VELNONOR.Presentation.Controls.Flyout (the maker's WPF control library, not served):
// a panel of a Window's Flyouts that is shown while IsOpen and raises IsOpenChanged.
using System;
using System.Windows;
using System.Windows.Controls;

namespace VELNONOR.Presentation.Controls
{
    public class Flyout : ContentControl
    {
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(Flyout),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsOpenChanged));

        public Flyout()
        {
            Visibility = Visibility.Collapsed;
        }

        public event EventHandler IsOpenChanged;

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var flyout = (Flyout)d;
            flyout.Visibility = flyout.IsOpen ? Visibility.Visible : Visibility.Collapsed;
            flyout.IsOpenChanged?.Invoke(flyout, EventArgs.Empty);
        }
    }
}
