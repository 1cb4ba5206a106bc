/*
 * Lets the user reorder a list of product strings, either with Alt+Shift+Up or Down on the
 * selected item or by drag and drop through a ListViewDragDropManager. The manager is created when
 * the window loads, and its drop handler moves items in the list's own ObservableCollection.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velnonor.Licensing.Ux.Infrastructure.DragDrop;

namespace Velnonor.Licensing.Ux.Views
{
  /// <summary>
  /// Interaction logic for ProductOrderView.xaml
  /// </summary>
  public partial class ProductOrderView
  {
    #region Ctor

    public ProductOrderView()
    {
      InitializeComponent();
    }

    #endregion


    #region EventHandler

    private void HandleKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Escape)
      {
        Close();
      }
    }

    #endregion

    /// <summary>
    /// Null until OnWindowLoaded runs.
    /// </summary>
    private ListViewDragDropManager<string> _dragDropManager;

    void OnListBoxKeyUp(object sender, KeyEventArgs e)
    {
      // Alt and Shift must both be held; other modifiers held as well do not stop the move.
      if ((Keyboard.Modifiers & (ModifierKeys.Alt | ModifierKeys.Shift)) == (ModifierKeys.Alt | ModifierKeys.Shift))
      {
        ListBox listBox = sender as ListBox;

        if (listBox == null)
        {
          return;
        }

        // With Alt held, WPF reports the arrow in SystemKey rather than Key.
        if ((e.SystemKey == Key.Down) || (e.SystemKey == Key.Up))
        {
          int offset = 1;

          if (e.SystemKey == Key.Up)
          {
            offset = -1;
          }

          string itemString = listBox.SelectedItem as string;

          if (itemString != null)
          {
            var items = listBox.ItemsSource as ObservableCollection<string>;

            if (items == null)
            {
              return;
            }

            // IndexOf returns the first equal string, so with duplicate entries the first copy is
            // the one moved.
            int itemIndex = items.IndexOf(itemString);

            // At the top or bottom of the list the key press does nothing, so the new index always
            // stays in range.
            if (((itemIndex < (items.Count - 1)) && (offset == 1))
                || ((itemIndex > 0) && (offset == -1)))
            {
              // For item 2 moving up, it is removed and inserted at 1, and the selection follows
              // it to index 1.
              items.RemoveAt(itemIndex);
              items.Insert(itemIndex + offset, itemString);
              listBox.SelectedIndex = itemIndex + offset;
            }
          }
        }
      }
    }

    void OnWindowLoaded(object sender, RoutedEventArgs e)
    {
      // Watch for drag-drop events in the ListView.
      _dragDropManager = new ListViewDragDropManager<string>(prdListBox);
      _dragDropManager.ProcessDrop += OnDragDropManagerProcessDrop;
      prdListBox.DragEnter += OnDragEnter;
    }

    void OnDragEnter(object sender, DragEventArgs e)
    {
      e.Effects = DragDropEffects.Move;
    }

    void OnDragDropManagerProcessDrop(object sender, ProcessDropEventArgs<string> e)
    {
      // Move the dragged data object from its original index to the 
      // new index (according to where the mouse cursor is).  If it was 
      // not previously in the ListBox, then insert the item.
      int max = Math.Max(e.OldIndex, e.NewIndex);
      // An old index below zero means the item came from outside the list, so it is inserted at
      // the new index.
      int min = Math.Min(e.OldIndex, e.NewIndex);
      if (min < 0)
      {
        e.ItemsSource.Insert(max, e.DataItem);
      }
      else
      {
        if (e.ItemsSource[min] == null || e.ItemsSource[max] == null) return;
        // With old index 1 and new index 3 in [a, b, c, d], the first Move gives [a, c, d, b] and
        // the second gives [a, d, c, b], so the items at the two indices trade places.
        e.ItemsSource.Move(min, max);                                         
        e.ItemsSource.Move((max - 1), min);
      }

      e.Effects = DragDropEffects.Move;
    }
  }
}
