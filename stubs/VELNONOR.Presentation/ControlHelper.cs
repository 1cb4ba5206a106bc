// Stand-in for VELNONOR.Presentation.ControlHelper (the maker's WPF control library, not served):
// finds elements of a control's visual tree by their text or tag, and scrolls one into view.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VELNONOR.Presentation
{
    public static class ControlHelper
    {
        /// <summary>
        /// The first TextBlock under the control whose text is the given text, or null.
        /// </summary>
        public static TextBlock FindByText(UserControl control, string text)
        {
            return Find(control, e => e is TextBlock block && block.Text == text) as TextBlock;
        }

        /// <summary>
        /// The first element under the control whose Tag is the given text, or null.
        /// </summary>
        public static FrameworkElement FindByTag(UserControl control, string tag)
        {
            return Find(control, e => e.Tag is string value && value == tag);
        }

        /// <summary>
        /// Scrolls the enclosing ScrollViewer so that the element is in the middle of its view.
        /// </summary>
        public static void BringIntoCenterOfView(FrameworkElement element)
        {
            DependencyObject parent = element;
            while (parent != null && parent is not ScrollViewer) {
                parent = VisualTreeHelper.GetParent(parent);
            }

            if (parent is ScrollViewer viewer && element.IsDescendantOf(viewer)) {
                var top = element.TransformToAncestor(viewer).Transform(new Point(0, 0)).Y;
                viewer.ScrollToVerticalOffset(viewer.VerticalOffset + top - (viewer.ViewportHeight - element.ActualHeight) / 2);
            }
            else {
                element.BringIntoView();
            }
        }

        private static FrameworkElement Find(DependencyObject parent, System.Func<FrameworkElement, bool> match)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++) {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is FrameworkElement element && match(element)) {
                    return element;
                }

                var found = Find(child, match);
                if (found != null) {
                    return found;
                }
            }

            return null;
        }
    }
}
