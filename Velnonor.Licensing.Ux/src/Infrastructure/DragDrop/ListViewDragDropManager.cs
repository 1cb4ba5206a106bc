/*
 * Adds drag-to-reorder to a ListBox by hooking its mouse and drag events in the constructor. A
 * left-button press records the point and the index of the item under it. Once the mouse moves
 * past the system drag distance with the button still down, that item starts a move drag that
 * carries it as data of type T. DragOver accepts only data of type T. Drop works out the old and
 * new index, then either raises ProcessDrop or moves the item itself.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Velnonor.Licensing.Ux.Infrastructure.DragDrop
{
    /// <summary>
    /// Lets the user reorder the items of a list box by dragging them. The list's ItemsSource must
    /// be an ObservableCollection of T. Without a ProcessDrop handler a dropped item is moved to the
    /// drop index; with one, the handler decides.
    /// </summary>
    public class ListViewDragDropManager<T> where T : class
    {
        private readonly ListBox _listBox;
        private Point _dragStart;
        /// <summary>
        /// -1 means no drag is pending. It is set on a press and cleared when a drag starts, so one
        /// press starts at most one drag.
        /// </summary>
        private int _dragIndex = -1;

        public ListViewDragDropManager(ListBox listBox)
        {
            _listBox = listBox ?? throw new ArgumentNullException(nameof(listBox));
            _listBox.AllowDrop = true;
            _listBox.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
            _listBox.PreviewMouseMove += OnPreviewMouseMove;
            _listBox.DragOver += OnDragOver;
            _listBox.Drop += OnDrop;
        }

        public event EventHandler<ProcessDropEventArgs<T>> ProcessDrop;

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _dragStart = e.GetPosition(_listBox);
            _dragIndex = GetIndexUnderPoint(_dragStart);
        }

        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Also stops when the press was not over an item, which leaves the index at -1.
            if (e.LeftButton != MouseButtonState.Pressed || _dragIndex < 0)
            {
                return;
            }

            Vector moved = e.GetPosition(_listBox) - _dragStart;
            // A move below the system minimum in both directions counts as a click; passing either
            // threshold starts the drag.
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            var item = _listBox.Items[_dragIndex] as T;
            // Cleared before DoDragDrop, which blocks until the drop ends, so later moves do not
            // start a second drag.
            _dragIndex = -1;
            if (item != null)
            {
                System.Windows.DragDrop.DoDragDrop(_listBox, new DataObject(typeof(T), item), DragDropEffects.Move);
            }
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            // Only data stored under type T is accepted; marking the event handled stops the
            // default drag-over handling.
            e.Effects = e.Data.GetDataPresent(typeof(T)) ? DragDropEffects.Move : DragDropEffects.None;
            e.Handled = true;
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            var itemsSource = _listBox.ItemsSource as ObservableCollection<T>;
            var dataItem = e.Data.GetData(typeof(T)) as T;
            if (itemsSource == null || dataItem == null)
            {
                return;
            }

            // -1 when the item is not in this list, for example one dragged in from another list.
            int oldIndex = itemsSource.IndexOf(dataItem);
            int newIndex = GetIndexUnderPoint(e.GetPosition(_listBox));
            // A drop on empty space below the items gives -1 and is treated as the last position.
            // Example: with 5 items, such a drop gives index 4.
            if (newIndex < 0)
            {
                newIndex = itemsSource.Count - 1;
            }

            // A handler takes over completely: the list is not changed here, and the drop's effect
            // is whatever the handler sets, None by default.
            if (ProcessDrop != null)
            {
                var args = new ProcessDropEventArgs<T>(itemsSource, dataItem, oldIndex, newIndex, e.AllowedEffects);
                ProcessDrop(this, args);
                e.Effects = args.Effects;
            }
            else
            {
                // An outside item is inserted at newIndex. An existing item is moved and the
                // others shift: moving index 1 to 3 in A,B,C,D,E gives A,C,D,B,E.
                if (oldIndex < 0)
                {
                    itemsSource.Insert(newIndex, dataItem);
                }
                else if (oldIndex != newIndex)
                {
                    itemsSource.Move(oldIndex, newIndex);
                }

                e.Effects = DragDropEffects.Move;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Hit-tests the point and walks up the visual tree to the ListBoxItem container, then asks
        /// the generator for that container's index; returns -1 when the point is over no item.
        /// </summary>
        private int GetIndexUnderPoint(Point point)
        {
            DependencyObject element = _listBox.InputHitTest(point) as DependencyObject;
            while (element != null && !(element is ListBoxItem))
            {
                element = VisualTreeHelper.GetParent(element);
            }

            return element == null ? -1 : _listBox.ItemContainerGenerator.IndexFromContainer(element);
        }
    }
}
