using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace Velnonor.Licensing.Ux.Infrastructure.DragDrop
{
    /// <summary>
    /// A drop on a list managed by ListViewDragDropManager: OldIndex is -1 for an item that came
    /// from outside the list. The handler sets Effects to what it did.
    /// </summary>
    public class ProcessDropEventArgs<T> : EventArgs where T : class
    {
        internal ProcessDropEventArgs(ObservableCollection<T> itemsSource, T dataItem, int oldIndex, int newIndex,
            DragDropEffects allowedEffects)
        {
            ItemsSource = itemsSource;
            DataItem = dataItem;
            OldIndex = oldIndex;
            NewIndex = newIndex;
            AllowedEffects = allowedEffects;
        }

        public ObservableCollection<T> ItemsSource { get; }

        public T DataItem { get; }

        public int OldIndex { get; }

        public int NewIndex { get; }

        public DragDropEffects AllowedEffects { get; }

        public DragDropEffects Effects { get; set; } = DragDropEffects.None;
    }
}
