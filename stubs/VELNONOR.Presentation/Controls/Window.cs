// Stand-in for VELNONOR.Presentation.Controls.Window (the maker's WPF control library, not served):
// a window that lays its Flyouts (an ItemsControl of Flyout panels) over its content.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace VELNONOR.Presentation.Controls
{
    public class Window : System.Windows.Window
    {
        public static readonly DependencyProperty FlyoutsProperty =
            DependencyProperty.Register(nameof(Flyouts), typeof(ItemsControl), typeof(Window));

        public Window()
        {
            var root = new FrameworkElementFactory(typeof(Border));
            root.SetBinding(Border.BackgroundProperty, new Binding(nameof(Background)) { RelativeSource = RelativeSource.TemplatedParent });
            var decorator = new FrameworkElementFactory(typeof(AdornerDecorator));
            var grid = new FrameworkElementFactory(typeof(Grid));
            grid.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            var flyouts = new FrameworkElementFactory(typeof(ContentPresenter));
            flyouts.SetBinding(ContentPresenter.ContentProperty, new Binding(nameof(Flyouts)) { RelativeSource = RelativeSource.TemplatedParent });
            grid.AppendChild(flyouts);
            decorator.AppendChild(grid);
            root.AppendChild(decorator);
            Template = new ControlTemplate(typeof(Window)) { VisualTree = root };
        }

        /// <summary>
        /// The flyout panels, shown over the window's content while open.
        /// </summary>
        public ItemsControl Flyouts
        {
            get => (ItemsControl)GetValue(FlyoutsProperty);
            set => SetValue(FlyoutsProperty, value);
        }
    }
}
