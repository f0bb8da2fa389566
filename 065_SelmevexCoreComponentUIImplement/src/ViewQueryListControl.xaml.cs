/*
 * Shows the saved view queries of a QueryViewModel with inline rename, per-item text width fitting
 * and drag-and-drop reordering. Rename sets IsRenaming on an item, then walks the visual tree for
 * TextBoxes named ItemText whose item is renaming, and focuses and selects them. Return commits
 * the rename, while Escape or any focus loss cancels it. An item added outside list initialisation
 * goes through two chained one-shot timers, which scroll it into view and then start its rename. A
 * drag only starts from the selected item that was under the pointer at button down.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using Selmevex.Core.Component.UI.Interfaces.DataObjects;
using System.Windows.Media.Animation;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for ViewQueryListControl.xaml
    /// </summary>
    public partial class ViewQueryListControl : IQueryListView
    {
        /// <summary>
        /// _timer scrolls a newly added item into view, and one tick later _renameTimer starts the
        /// rename, so the item's container exists before the TextBox is searched.
        /// </summary>
        private readonly IDispatcherTimer _timer;
        /// <summary>
        /// Starts the rename one tick after _timer has scrolled the new item into view.
        /// </summary>
        private readonly IDispatcherTimer _renameTimer;
        /// <summary>
        /// Index from the latest ItemAdded notification, which both timer ticks read.
        /// </summary>
        private int _addedIndex;
        /// <summary>
        /// Item under the pointer at left button down; cleared on button up, on a move with the
        /// button released, and on drop.
        /// </summary>
        private QueryListItem _draggedItem;
        /// <summary>
        /// A static factory shared by all instances; replacing it affects only controls constructed
        /// afterwards.
        /// </summary>
        public static Func<IDispatcherTimer> CreateTimer { get; set; } = () => new DispatcherTimerWrapper();

        public ViewQueryListControl()
        {
            _timer = CreateTimer();
            _renameTimer = CreateTimer();
            InitializeComponent();
            KeyDown += OnKeyDown;
            SizeChanged += OnSizeChanged;
            // The 1 ms interval just defers each step to a later tick instead of running it inside
            // the list notification.
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 1);
            _renameTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);
            _timer.Tick += OnTick;
            _renameTimer.Tick += OnRenameTick;
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            FindVisualChildren<TextBox>(SaveQueryList, "ItemText", x =>
            {
                // Width is the control width minus the second grid column minus 10, clamped at 0;
                // for example, 300 − 80 − 10 = 210, and 60 − 80 − 10 gives 0.
                var width = ActualWidth - ((x.Parent as Grid).ColumnDefinitions[1]).ActualWidth - 10;
                x.Width = width > 0 ? width : 0;
            });
        }

        private void OnTick(object sender, EventArgs e)
        {
            // Stopping first makes each timer fire once per added item.
            _timer.Stop();
            // _addedIndex is the index captured in OnListChanged; if the list shrinks before the
            // tick, the indexer can throw.
            SaveQueryList.ScrollIntoView(ViewModel.ViewQueries[_addedIndex]);
            // The rename runs on a separate tick, after ScrollIntoView has had a chance to create
            // the item's container and TextBox.
            _renameTimer.Start();
        }

        private void OnRenameTick(object sender, EventArgs e)
        {
            _renameTimer.Stop();
            // Reuses the same index, so if the list changed between the two ticks it may name a
            // different item.
            Rename(ViewModel.ViewQueries[_addedIndex]);
        }

        private void RenameSelected()
        {
            Rename(ViewModel.SelectedQuery);
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            var o = (QueryListItem)SaveQueryList.SelectedItem;
            // F2 requires the view model to be a FindViewModel, because the cast throws for any
            // other type.
            if (e.Key == Key.F2 && o != null && ((FindViewModel)ViewModel).CanEdit)
            {
                Rename(o);
                e.Handled = true;
            }
            else if (e.Key == Key.Return && o != null && o.IsRenaming)
            {
                // IsRenaming is cleared before the rename command runs, and the command receives
                // null as its parameter.
                o.IsRenaming = false;
                ViewModel.RenameViewQueryCommand.Execute(null);
                e.Handled = true;
            }
            else if (e.Key == Key.Escape && o != null && o.IsRenaming)
            {
                // Escape leaves through CancelRename, the same path a focus loss takes.
                CancelRename(o);
                e.Handled = true;
            }
        }

        void CancelRename(QueryListItem item)
        {
            item.IsRenaming = false;
            // Also runs on every focus loss of an item's TextBox, including the one that follows a
            // committed rename.
            ViewModel.RefreshSavedQueries();
        }

        void Rename(QueryListItem item)
        {
            // Set before the search so that the predicate finds this item's box; if several items
            // are renaming, each box is focused in turn and the last one keeps focus.
            item.IsRenaming = true;
            FindVisualChildren<TextBox>(SaveQueryList, "ItemText", p =>
            {
                var itemText = p.DataContext as QueryListItem;
                if (itemText != null && itemText.IsRenaming)
                {
                    p.Focus();
                    p.SelectAll();
                }
            });
        }

        public QueryViewModel ViewModel
        {
            get
            {
                return (QueryViewModel)DataContext;
            }
            set
            {
                // The list handler moves from a previous view model to this one; null throws.
                if (DataContext is QueryViewModel previous)
                    previous.ViewQueries.ListChanged -= OnListChanged;
                DataContext = value;
                // Hands the view model a command that renames its currently selected query.
                value.InvokeRenameViewQueryCommand = new DumbCommand(RenameSelected);
                // Setting the same view model twice first removes and then re-adds the handler, so
                // it never subscribes twice.
                value.ViewQueries.ListChanged += OnListChanged;
            }
        }

        void OnListChanged(object sender, ListChangedEventArgs e)
        {
            // Only single additions outside InitializingQueryLists start the scroll and rename, so
            // bulk loading never opens a rename.
            if (e.ListChangedType == ListChangedType.ItemAdded && !ViewModel.InitializingQueryLists)
            {
                _addedIndex = e.NewIndex;
                //Next tick is needed to fix some UI issue
                _timer.Start();
            }
        }

        private static void FindVisualChildren<Type>(DependencyObject depObj, string name, Action<Type> action) where Type : System.Windows.Media.Visual
        {
            // Depth-first over the whole subtree, running the action on every match, including
            // nested ones; a same-named element of another type makes the cast throw.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                Visual child = (Visual)VisualTreeHelper.GetChild(depObj, i);
                FrameworkElement fe = child as FrameworkElement;
                if (fe != null && fe.Name == name)
                {
                    action((Type)child);
                }

                FindVisualChildren<Type>(child, name, action);
            }
        }

        private void ScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            // The sender must be a ListBoxItem, so this handler has to be attached to item
            // containers.
            var sel = (ListBoxItem)sender;
            FindVisualChildren<TextBox>(sel, "ItemText", x =>
            {
                x.PreviewMouseLeftButtonDown += OnItemTextPreviewMouseLeftButtonDown;
            });
            // LostFocus and LostKeyboardFocus both cancel the rename, so moving focus away by
            // mouse or by keyboard ends it.
            FindVisualChildren<TextBox>(sel, "ItemText", x =>
            {
                x.LostFocus += OnLostFocus;
            });
            FindVisualChildren<TextBox>(sel, "ItemText", x =>
            {
                x.LostKeyboardFocus += OnLostFocus;
            });
            FindVisualChildren<TextBox>(sel, "ItemText", AssignItemTextAutoWidth);
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            var item = (sender as TextBox).DataContext as QueryListItem;
            if (item != null)
            {
                CancelRename(item);
            }
        }

        private void AssignItemTextAutoWidth(TextBox x)
        {
            var columnList = ((Grid)x.Parent).ColumnDefinitions;
            // Same formula as OnSizeChanged, applied once as each item's container loads.
            var newWidth = ActualWidth - columnList[1].ActualWidth - 10;
            x.Width = newWidth > 0 ? newWidth : 0;
        }

        private void OnItemTextPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The TextBox's templated parent is its ListBoxItem; a click on the text of an
            // unselected item selects that item through the view model.
            var item = (ListBoxItem)((FrameworkElement)sender).TemplatedParent;
            if (!item.IsSelected)
            {
                ViewModel.SelectedQuery = (QueryListItem)item.DataContext;
            }
        }

        private object GetDataObjectFromPoint(Point position)
        {
            // Hit-tests the point, then walks up the visual parents until an element maps to a
            // list item.
            var element = InputHitTest(position) as UIElement;
            if (element == null)
                return null;
            for (; ; )
            {
                if (element == this)
                {
                    return null;
                }
                if (element == null)
                {
                    return null;
                }

                // Non-container elements return DependencyProperty.UnsetValue, so the walk goes on
                // to the parent; reaching this control or a null parent gives null.
                var dataObject = SaveQueryList.ItemContainerGenerator.ItemFromContainer(element);
                if (dataObject == null)
                {
                    return null;
                }
                if(!dataObject.Equals(DependencyProperty.UnsetValue))
                {
                    return dataObject;
                }

                element = VisualTreeHelper.GetParent(element) as UIElement;
            }
        }

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Null when the press lands outside any list item.
            _draggedItem = (GetDataObjectFromPoint(e.GetPosition(this))) as QueryListItem;
        }

        private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _draggedItem = null;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (_draggedItem != null && !_draggedItem.IsRenaming)
                {
                    // A drag starts only when the pressed item is also the selected one;
                    // DoDragDrop does not return until the drop or cancel.
                    if (_draggedItem == ViewModel.SelectedQuery)
                    {
                        DragDrop.DoDragDrop(SaveQueryList, ViewModel.SelectedQuery, DragDropEffects.Move);
                    }
                }
            }
            else
            {
                _draggedItem = null;
            }
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            _draggedItem = null;
            var queryToMove = e.Data.GetData(typeof(QueryListItem)) as QueryListItem;
            // Null when the pointer is over no item; Reorder receives both the dragged and the
            // target item as they are.
            var targetItem = (GetDataObjectFromPoint(e.GetPosition(this))) as QueryListItem;
            ViewModel.Reorder(queryToMove, targetItem);
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            var target = (Border)sender;
            var src = ViewModel.ViewQueries;
            var overItem = ((QueryListItem)GetDataObjectFromPoint(e.GetPosition(this)));
            // IndexOf gives −1 for an item that is not found; for example, dragging index 2 over
            // index 5 draws a bottom border, 5 over 2 draws a top border, and equal indexes leave
            // the border unchanged.
            var srcIndex = src.IndexOf(_draggedItem);
            var targetIndex = src.IndexOf(overItem);
            
            if (srcIndex < targetIndex)
            {
                target.BorderThickness = new Thickness(0, 0, 0, 2);
            }
            else if(srcIndex > targetIndex)
            {
                target.BorderThickness = new Thickness(0, 2, 0, 0);
            }
        }

        private void OnDragLeave(object sender, DragEventArgs e)
        {
            var target = (Border)sender;
            // Clears whichever insertion border OnDragEnter drew.
            target.BorderThickness = new Thickness(0, 0, 0, 0);
        }
    }
}
