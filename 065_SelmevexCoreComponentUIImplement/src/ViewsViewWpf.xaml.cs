/*
 * Code-behind for a WPF list of views that handles renaming, context menus and drag-and-drop
 * reordering, and passes user actions to a ViewsViewModel reached through DataContext. Assigning
 * ViewModel wires the rename command and a ListChanged handler. When an item is added outside an
 * update, two one-shot timers run in turn: the first scrolls to the new item and the second starts
 * renaming it, and both read the shared ItemDraggedFrom index. MouseDownItem and PreviousPosition
 * hold the press that may start a drag. NestedSelections counts open context menus so that context
 * items are cleaned up only when the last one closes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Selmevex.Core.Component.UI.Interfaces.DataObjects;
using DragEventArgs = System.Windows.DragEventArgs;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using UserControl = System.Windows.Controls.UserControl;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
  /// <summary>
  ///   Interaction logic for ViewsViewWpf.xaml
  /// </summary>
  public partial class ViewsViewWpf : UserControl, IViewsView
  {
    /// <summary>
    /// Static factory for both timers; the field initializers below call it, so a replacement set
    /// through CreateTimer affects only instances constructed afterwards.
    /// </summary>
    private static Func<IDispatcherTimer> CreateTimerMethod = () => new DispatcherTimerWrapper();

    /// <summary>
    /// Each timer stops itself in its Tick handler, so one Start gives exactly one tick.
    /// </summary>
    private readonly IDispatcherTimer Events = CreateTimer();
    private readonly IDispatcherTimer FocusOnName = CreateTimer();
    private int ItemDraggedFrom;
    private ViewItem MouseDownItem;
    private int NestedSelections;
    private Point? PreviousPosition;

    public ViewsViewWpf()
    {
      InitializeComponent();
      SizeChanged += ShowCurrentEditingItem;
      // A 1 ms interval pushes the work to a later timer tick, so it runs outside the ListChanged
      // handler that started it.
      Events.Interval = new TimeSpan(0, 0, 0, 0, 1);
      FocusOnName.Interval = new TimeSpan(0, 0, 0, 0, 1);
      Events.Tick += ReorderTickHandler;
      FocusOnName.Tick += FocusOnNameTickHandler;
    }

    public static Func<IDispatcherTimer> CreateTimer
    {
      get { return CreateTimerMethod; }

      set { CreateTimerMethod = value; }
    }

    Dispatcher IViewsView.Dispatcher
    {
      get { return Dispatcher; }
    }

    /// <summary>
    /// Scrolls before the rename step, because Rename searches ItemListBox's visual tree and can
    /// only find TextBoxes that exist there.
    /// </summary>
    private void ReorderTickHandler(object sender, EventArgs E)
    {
      Events.Stop();
      ItemListBox.ScrollIntoView(ViewModel.ViewItems[ItemDraggedFrom]);
      FocusOnName.Start();
    }

    private void FocusOnNameTickHandler(object sender, EventArgs E)
    {
      FocusOnName.Stop();
      Rename(ViewModel.ViewItems[ItemDraggedFrom]);
    }

    private void ShowCurrentEditingItem(object sender, SizeChangedEventArgs E)
    {
      FindVisualChild<TextBox>(ItemListBox, "ItemText", SetWidth);
    }

    /// <summary>
    /// The getter casts DataContext, so a DataContext of any other type throws an
    /// InvalidCastException. Every set adds another ListChanged subscription to the new value's
    /// ViewItems.
    /// </summary>
    public ViewsViewModel ViewModel
    {
      get { return (ViewsViewModel)DataContext; }

      set
      {
        DataContext = value;
        value.InvokeRenameViewCommand = new DumbCommandWithParameter(RenameFromCommand);
        value.ViewItems.ListChanged += ViewItemsAdded;
      }
    }

    private void RenameFromCommand(object Item)
    {
      Rename((ViewItem)Item);
    }

    private void ViewItemsAdded(object sender, ListChangedEventArgs E)
    {
      // Only single additions made while the model is not Updating start the scroll-then-rename
      // sequence, with NewIndex as the item's position.
      if (E.ListChangedType == ListChangedType.ItemAdded && !ViewModel.Updating)
      {
        ItemDraggedFrom = E.NewIndex;
        Events.Start();
      }
    }

    /// <summary>
    /// Searches depth-first through the whole subtree and keeps going below a match, so the action
    /// runs on every element with that Name, for example the ItemText box of each realized list
    /// item. A named element that is not a TChild throws on the cast.
    /// </summary>
    private static void FindVisualChild<TChild>(DependencyObject Reference,
                                                string VisualName,
                                                Action<TChild> action) where TChild : Visual
    {
      int Count = VisualTreeHelper.GetChildrenCount(Reference);

      for (int I = 0;
           I < Count;
           I++)
      {
        var Child = (Visual)VisualTreeHelper.GetChild(Reference, I);

        var ChildAsFrameworkElement = Child as FrameworkElement;

        if (ChildAsFrameworkElement != null && ChildAsFrameworkElement.Name == VisualName)
        {
          action((TChild)Child);
        }

        FindVisualChild(Child, VisualName, action);
      }
    }

    private void ClearViewMethod(object Sender, RoutedEventArgs E)
    {
      // Runs per ListBoxItem, so Sender must be the container. Each step walks the item's subtree
      // again to wire one handler, and the last step sizes the TextBox.
      var Item = (ListBoxItem)Sender;
      FindVisualChild<TextBox>(Item, "ItemText", AddMouseDown);
      FindVisualChild<TextBox>(Item, "ItemText", AddFocusEvents);
      FindVisualChild<TextBox>(Item, "ItemText", RestartViewNameFocus);
      FindVisualChild<TextBox>(Item, "ItemText", SetWidth);
    }

    private void AddMouseDown(TextBox ItemText)
    {
      ItemText.PreviewMouseLeftButtonDown += ItemGotFocus;
    }

    private void AddFocusEvents(TextBox ItemText)
    {
      ItemText.LostFocus += FocusOnItemName;
    }

    private void RestartViewNameFocus(TextBox ItemText)
    {
      ItemText.LostKeyboardFocus += FocusOnItemName;
    }

    private void KeepLinksOpenAfterSelection(object Sender, MouseButtonEventArgs E)
    {
      ViewItem ClickedItem = GetItemAtPointInList(E.GetPosition(this)) as ViewItem;

      // A click on the item that is already selected is passed to ClickedSelected.
      if (ClickedItem != null && ClickedItem == ViewModel.SelectedItem)
      {
        ViewModel.ClickedSelected(ClickedItem);
      }
    }

    private void OpenContextMenu(object Sender, RoutedEventArgs E)
    {
      // Opening a menu cancels any rename in progress on the selected item.
      ++NestedSelections;
      ViewItem SelectedItem = ViewModel.SelectedItem;

      if (SelectedItem != null && SelectedItem.IsRenaming)
      {
        CancelRename(SelectedItem);
        ViewModel.CleanupContextItemsAction();
      }
    }

    private void CloseContextMenu(object Sender, RoutedEventArgs E)
    {
      --NestedSelections;

      // Context items are cleared only when the count of open menus is back to zero.
      if (NestedSelections == 0)
      {
        ViewModel.CleanupContextItemsAction();
      }
    }

    private void ViewsPreviewKeyUpHandler(object Sender, KeyEventArgs E)
    {
      if (E.Key == Key.F2 && ViewModel.SelectedItem != null)
      {
        Rename(ViewModel.SelectedItem);
        E.Handled = true;
      }
      else if (E.Key == Key.Return)
      {
        // Return commits the first renaming item. IsRenaming is cleared before RenameCommand runs,
        // and the key is handled only if such an item exists.
        var RenamingItem = ViewModel.ViewItems.FirstOrDefault(Item => Item.IsRenaming);

        if (RenamingItem != null)
        {
          RenamingItem.IsRenaming = false;
          ViewModel.RenameCommand.Execute(RenamingItem);
          E.Handled = true;
        }
      }
      else
      if (E.Key == Key.Escape)
      {
        // Escape cancels a rename if one is in progress and otherwise resets the view; in both
        // cases the key is handled.
        var RenamingItem = ViewModel.ViewItems.FirstOrDefault(Item => Item.IsRenaming);

        if (RenamingItem != null)
        {
          CancelRename(RenamingItem);
        }
        else
        {
          ViewModel.ResetViewCommand.Execute(null);
        }

        E.Handled = true;
      }
    }

    private void CancelRename(ViewItem Item)
    {
      Item.IsRenaming = false;
      ViewModel.Update();
    }

    private void Rename(ViewItem Item)
    {
      // The flag is set first, because FocusOnNameMethod focuses only the TextBox whose item is
      // renaming.
      Item.IsRenaming = true;
      FindVisualChild<TextBox>(ItemListBox, "ItemText", FocusOnNameMethod);
    }

    private static void FocusOnNameMethod(TextBox ItemText)
    {
      ViewItem Item = ItemText.DataContext as ViewItem;

      if (Item != null && Item.IsRenaming)
      {
        ItemText.Focus();
        ItemText.SelectAll();
      }
    }

    private void ClickOnNameFocusMethod(object Sender, MouseButtonEventArgs E)
    {
      ViewItem Item = GetItemAtPointInList(E.GetPosition(this)) as ViewItem;

      if (Item != null && Item == ViewModel.SelectedItem)
      {
        // Setting SelectedItem to null and then back makes both assignments real changes, even
        // though the item was already selected.
        ViewModel.SelectedItem = null;
        ViewModel.SelectedItem = Item;
      }
    }

    private void FocusOnItemName(object Sender, RoutedEventArgs E)
    {
      // Hooked to both LostFocus and LostKeyboardFocus, so leaving the text box by either route
      // cancels the rename.
      ViewItem ViewItem = ((TextBox)Sender).DataContext as ViewItem;

      if (ViewItem != null)
      {
        CancelRename(ViewItem);
      }
    }

    // Allow for a scrollbar
    private void SetWidth(TextBox ItemText)
    {
      // The TextBox's parent must be a Grid with at least four columns; column 1 gets whatever
      // width is left. For example, ActualWidth 300 minus columns of 24, 20 and 16 gives 240. If
      // the columns add up to 320, the result is -20 and the width is clamped to 0.
      ColumnDefinitionCollection Columns = ((Grid)ItemText.Parent).ColumnDefinitions;
      double Width = ActualWidth - (Columns[0].ActualWidth + Columns[2].ActualWidth + Columns[3].ActualWidth);
      ItemText.Width = Width > 0d ? Width : 0d;
    }

    private void ItemGotFocus(object Sender, MouseButtonEventArgs E)
    {
      // Sender is a templated element inside a ListBoxItem; pressing on it selects that item if it
      // is not already selected.
      var ListBoxItem = (ListBoxItem)((FrameworkElement)Sender).TemplatedParent;

      if (!ListBoxItem.IsSelected)
      {
        ViewModel.SelectedItem = (ViewItem)ListBoxItem.DataContext;
      }
    }

    /// <summary>
    /// Hit-tests the point and walks up the visual tree. ItemFromContainer returns UnsetValue for
    /// elements that are not item containers, so the first container found yields its data item.
    /// Reaching this control, a non-UIElement parent or a null result gives null.
    /// </summary>
    private object GetItemAtPointInList(Point Position)
    {
      UIElement ListItem = InputHitTest(Position) as UIElement;

      if (ListItem == null)
      {
        return null;
      }

      while (true)
      {
        if (ListItem == this)
        {
          return null;
        }

        if (ListItem == null)
        {
          return null;
        }

        object ItemDataContext = ItemListBox.ItemContainerGenerator.ItemFromContainer(ListItem);

        if (ItemDataContext == null)
        {
          return null;
        }

        if (!ItemDataContext.Equals(DependencyProperty.UnsetValue))
        {
          return ItemDataContext;
        }

        ListItem = VisualTreeHelper.GetParent(ListItem) as UIElement;
      }
    }

    protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs E)
    {
      // Earlier context items are cleared first; an item under the pointer becomes the context
      // item and the event is marked handled.
      ViewModel.CleanupContextItemsAction();

      var ViewItem = GetItemAtPointInList(E.GetPosition(this)) as ViewItem;

      if (ViewItem != null)
      {
        ViewItem.IsContextItem = true;
        E.Handled = true;
      }

      base.OnPreviewMouseRightButtonDown(E);
    }

    private void OnListItemMoveMouseDown(object Sender, MouseButtonEventArgs E)
    {
      MouseDownItem = GetItemAtPointInList(E.GetPosition(this)) as ViewItem;
      PreviousPosition = E.GetPosition(ItemListBox);
    }

    private void OnMouseUp(object Sender, MouseButtonEventArgs E)
    {
      MouseDownItem = null;
      PreviousPosition = null;
    }

    private void MouseMovedReorderList(object Sender, MouseEventArgs E)
    {
      if (E.LeftButton == MouseButtonState.Pressed)
      {
        IInputElement FocusedElement = E.MouseDevice.DirectlyOver;

        // Pressing over a Slider or ComboBox, or inside their templates, drops the pending drag so
        // those controls keep their own mouse handling.
        if (IsTypeOrTopParentType(typeof(Slider), FocusedElement)
            || IsTypeOrTopParentType(typeof(ComboBox), FocusedElement))
        {
          MouseDownItem = null;
          PreviousPosition = null;
          return;
        }

        // A drag starts only when the pressed item is the selected one, is not renaming, and the
        // pointer has moved more than 20 units. For example, moving from (0,0) to (12,16) is
        // exactly 20 and does not start a drag.
        if (MouseDownItem != null && PreviousPosition != null && !MouseDownItem.IsRenaming
            && MouseDownItem == ViewModel.SelectedItem
            && Distance(E.GetPosition(ItemListBox), PreviousPosition.Value) > 20d)
        {
          DragDrop.DoDragDrop(ItemListBox, ViewModel.SelectedItem, DragDropEffects.Move);
        }
      }
      else
      {
        MouseDownItem = null;
        PreviousPosition = null;
      }
    }

    /// <summary>
    /// Straight-line distance between the two points.
    /// </summary>
    private static double Distance(Point P1, Point P2)
    {
      return Math.Sqrt(Math.Pow(P2.X - P1.X, 2d) + Math.Pow(P2.Y - P1.Y, 2d));
    }

    /// <summary>
    /// Matches the exact type only, not subclasses, and climbs TemplatedParent links until one is
    /// not a FrameworkElement.
    /// </summary>
    private bool IsTypeOrTopParentType(Type Type, IInputElement Element)
    {
      // Null if the element is not a visual, so just return false
      var CurrentAsFramework = Element as FrameworkElement;

      if (CurrentAsFramework != null)
      {
        if (CurrentAsFramework.GetType() == Type)
        {
          return true;
        }

        DependencyObject CurrentParent = CurrentAsFramework.TemplatedParent;

        while (CurrentParent != null)
        {
          if (CurrentParent.GetType() == Type)
          {
            return true;
          }

          var ParentFramework = CurrentParent as FrameworkElement;

          if (ParentFramework != null)
          {
            CurrentParent = ParentFramework.TemplatedParent;
          }
          else
          {
            CurrentParent = null;
          }
        }
      }

      return false;
    }

    private void OnDrop(object Sender, DragEventArgs E)
    {
      MouseDownItem = null;
      PreviousPosition = null;
      // Either the dragged item or the drop target can be null here, and both are passed on to
      // Reorder.
      object Item = E.Data.GetData(typeof(ViewItem));
      var Target = GetItemAtPointInList(E.GetPosition(this)) as ViewItem;

      ViewModel.Reorder(Item as ViewItem, Target);
    }

    private void DragVisualEnter(object Sender, DragEventArgs E)
    {
      BindingList<ViewItem> Items = ViewModel.ViewItems;
      var Item = (ViewItem)GetItemAtPointInList(E.GetPosition(this));
      // IndexOf gives -1 for a null or missing item. Moving down draws a bottom border and moving
      // up draws a top one; equal indices leave the border unchanged.
      int SourceIndex = Items.IndexOf(MouseDownItem);
      int TargetIndex = Items.IndexOf(Item);

      if (SourceIndex < TargetIndex)
      {
        ((Border)Sender).BorderThickness = new Thickness(0d, 0d, 0d, 2d);
      }
      else if (SourceIndex > TargetIndex)
      {
        ((Border)Sender).BorderThickness = new Thickness(0d, 2d, 0d, 0d);
      }
    }

    /// <summary>
    /// Removes the drop indicator when the drag leaves the border.
    /// </summary>
    private void DragVisualLeave(object Sender, DragEventArgs E)
    {
      ((Border)Sender).BorderThickness = new Thickness(0d, 0d, 0d, 0d);
    }

    /// <summary>
    /// Removes the drop indicator on the border.
    /// </summary>
    private void ClearDragVisualMethod(object Sender, DragEventArgs E)
    {
      ((Border)Sender).BorderThickness = new Thickness(0d, 0d, 0d, 0d);
    }
  }
}
