/*
 * Code-behind for a workspace view holding two list boxes, sourceList and transformationList,
 * whose rows carry WorkspaceItem objects from a WorkspaceViewModel set as DataContext. Mouse, key
 * and button events in the rows are turned into calls on that view model, such as opening,
 * removing, browsing, refreshing and editing an item. The buttons and name boxes inside each row
 * template are found by name and wired when the row's ListBoxItem loads, once per row. Clicking a
 * name box selects its row in one list and clears the other; both lists are cleared after opening
 * an item, on Escape in a name box, and when focus leaves while the mouse is elsewhere.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Seekford.Controls;
using Selmevex.Core.Component.UI.Interfaces.DataObjects;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for WorkspaceControl.xaml
    /// </summary>
    public partial class WorkspaceControl : UserControl
    {
        public WorkspaceControl()
        {
            InitializeComponent();

            // LostFocus is a routed event, so it also arrives when a child of this control loses
            // focus.
            this.LostFocus += ClearSelection;
        }

        private void ClearSelection(object sender, RoutedEventArgs e)
        {
            // Focus moving while the mouse is over this control, as when clicking another of its
            // rows, keeps the selection; only focus leaving without the mouse over the control
            // clears both lists.
            if (!IsMouseOver)
            {
                sourceList.SelectedItem = null;
                transformationList.SelectedItem = null;
            }
        }

        /// <summary>
        /// Typed view of DataContext that every handler below calls through; the getter cast throws
        /// if DataContext holds another type.
        /// </summary>
        public WorkspaceViewModel ViewModel
        {
            get => (WorkspaceViewModel)DataContext;
            set => this.DataContext = value;
        }

        private static object GetWorkspaceItemDataContext(object buttonOrTextBox)
        {
            // Controls inside the row template have the row's ListBoxItem as TemplatedParent, and
            // its DataContext is that row's data object; the casts throw for an element not placed
            // directly in that template.
            return ((ListBoxItem)((FrameworkElement)buttonOrTextBox).TemplatedParent).DataContext;
        }

        private void ListBox_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks in a row's name box or sub-item text are marked handled here, so they
            // stop before the handler that opens the item.
            TextBox textBox = GetVisualParent<TextBox>(e.GetPosition(this));

            if (textBox != null)
            {
                if (textBox.Name == "NameBox")
                {
                    e.Handled = true;

                    return;
                }
            }

            TextBlock textBlock = GetVisualParent<TextBlock>(e.GetPosition(this));

            if (textBlock != null)
            {
                if (textBlock.Name == "SubItemText")
                {
                    e.Handled = true;
                }
            }
        }

        private void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;

            // The data item under the mouse is opened; a double-click outside any row gives null,
            // which the cast passes on to OpenItem.
            ViewModel.OpenItem((WorkspaceItem)GetVisualParent((ListBox)sender, e.GetPosition(this)));
            sourceList.SelectedItem = null;
            transformationList.SelectedItem = null;
        }

        private object GetVisualParent(ListBox listBox, Point point)
        {
            // Hit tests at the point, given relative to this control, then walks up the visual
            // parents to the first element that is a container of listBox and returns its data
            // item.
            var element = InputHitTest(point) as UIElement;

            if (element == null)
                return null;

            while (true)
            {
                if (element == this)
                    return null;

                if (element == null)
                    return null;

                // ItemFromContainer gives UnsetValue for an element that is not one of this list's
                // containers, so the walk goes on upward; reaching this control or a parent that
                // is not a UIElement ends it with null.
                var item = listBox.ItemContainerGenerator.ItemFromContainer(element);

                if (item == null)
                    return null;

                if (!item.Equals(DependencyProperty.UnsetValue))
                    return item;

                element = (VisualTreeHelper.GetParent(element) as UIElement);
            }
        }

        private T GetVisualParent<T>(Point point) where T : UIElement
        {
            // Returns the hit element or its nearest visual ancestor of type T, searching no
            // higher than this control.
            var element = InputHitTest(point) as UIElement;

            if (element == null)
                return null;

            while (true)
            {
                if (element == this)
                    return null;

                if (element == null)
                    return null;

                if (element is T)
                    return (T)element;

                element = (VisualTreeHelper.GetParent(element) as UIElement);
            }
        }

        #region Visual Tree Scan
        /// <summary>
        /// Depth-first walk of the whole visual subtree below depObj, running action on every
        /// FrameworkElement with the given name, including matches nested inside other matches. The
        /// cast to T throws if the name is on a different type, and only elements already in the
        /// visual tree are seen, so the row template must be applied first, as it is when Loaded
        /// fires.
        /// </summary>
        private static void FindControlsInVisualChildren<T>(DependencyObject depObj, String name, Action<T> action)
            where T : Visual
        {
            int count = VisualTreeHelper.GetChildrenCount(depObj);

            for (int i = 0; i < count; i++)
            {
                Visual visual = (Visual)VisualTreeHelper.GetChild(depObj, i);

                if (visual is FrameworkElement frame)
                {
                    if (frame.Name == name)
                    {
                        action((T)visual);
                    }
                }

                FindControlsInVisualChildren(visual, name, action);
            }
        }
        #endregion

        /// <summary>
        /// Rows already wired. ConditionalWeakTable holds its keys weakly, so discarded rows can
        /// still be collected, and the stored object only marks the row as seen.
        /// </summary>
        private readonly ConditionalWeakTable<ListBoxItem, object> wiredItems = new ConditionalWeakTable<ListBoxItem, object>();

        /// <summary>
        /// Loaded can fire again when an item is reloaded, so the handlers are attached only once
        /// per item.
        /// </summary>
        private void ListBoxItem_Loaded(object sender, RoutedEventArgs e)
        {
            var item = (ListBoxItem)sender;

            if (wiredItems.TryGetValue(item, out _))
                return;

            wiredItems.Add(item, new object());

            // The delete handler uses a type test, so a row whose data is not a WorkspaceItem is
            // ignored instead of throwing.
            FindControlsInVisualChildren<DeleteButton>(item, "DeleteButton", (DeleteButton button) =>
            {
                button.Click += (object sender2, RoutedEventArgs e2) =>
                {
                    // Handled stops the routed Click from bubbling to the button's ancestors;
                    // every button handler here does the same except the one for AttributesButton.
                    e2.Handled = true;

                    if (GetWorkspaceItemDataContext(sender2) is WorkspaceItem source)
                        ViewModel.RemoveItem(source);
                };
            });

            FindControlsInVisualChildren<Button>(item, "BrowseButton", (Button button) =>
            {
                button.Click += (object sender2, RoutedEventArgs e2) =>
                {
                    e2.Handled = true;
                    ViewModel.Browse((WorkspaceItem)GetWorkspaceItemDataContext(sender2));
                };
            });

            FindControlsInVisualChildren<Button>(item, "RefreshButton", (Button button) =>
            {
                button.Click += (object sender2, RoutedEventArgs e2) =>
                {
                    e2.Handled = true;
                    ViewModel.RefreshItem((WorkspaceItem)GetWorkspaceItemDataContext(sender2));
                };
            });

            FindControlsInVisualChildren<Button>(item, "EditButton", (Button button) =>
            {
                button.Click += (object sender2, RoutedEventArgs e2) =>
                {
                    e2.Handled = true;

                    ViewModel.EditSettings((WorkspaceItem)GetWorkspaceItemDataContext(sender2));
                };
            });

            FindControlsInVisualChildren<Button>(item, "AttributesButton", (Button button) =>
            {
                button.Click += (object sender2, RoutedEventArgs e2) =>
                {
                    ViewModel.EditImportedAttributes((WorkspaceItem)GetWorkspaceItemDataContext(sender2));
                };
            });

            FindControlsInVisualChildren<TextBox>(item, "NameBox", (TextBox nameBox) =>
            {
                nameBox.PreviewMouseLeftButtonDown += (object sender2, MouseButtonEventArgs e2) =>
                {
                    var workspaceItem = (WorkspaceItem)GetWorkspaceItemDataContext(sender2);

                    // The item is selected in whichever list holds it and the other list is
                    // cleared, so a name box click leaves one selected row across the two lists.
                    if (sourceList.Items.Contains(workspaceItem))
                    {
                        sourceList.SelectedItem = workspaceItem;
                        transformationList.SelectedItem = null;
                    }
                    else
                    {
                        sourceList.SelectedItem = null;
                        transformationList.SelectedItem = workspaceItem;
                    }
                };
            });

            FindControlsInVisualChildren<TextBox>(item, "NameBox", (TextBox nameBox) =>
            {
                nameBox.KeyDown += (object sender2, KeyEventArgs e2) =>
                {
                    if (e2.Key == Key.Enter)
                    {
                        e2.Handled = true;
                        // Enter commits the typed name to the bound source property at once.
                        var bindingExpression = ((TextBox)sender2).GetBindingExpression(TextBox.TextProperty);

                        if (bindingExpression != null)
                        {
                            bindingExpression.UpdateSource();
                        }
                    }
                    else if (e2.Key == Key.Escape)
                    {
                        e2.Handled = true;

                        var bindingExpression = ((TextBox)sender2).GetBindingExpression(TextBox.TextProperty);

                        if (bindingExpression != null)
                        {
                            // Escape reloads the text from the bound source, dropping the unsaved
                            // edit, and then clears selection in both lists.
                            bindingExpression.UpdateTarget();
                        }

                        sourceList.SelectedItem = null;
                        transformationList.SelectedItem = null;
                    }
                };
            });

            FindControlsInVisualChildren<TextBlock>(item, "SubItemText", (TextBlock textBlock) =>
            {
                textBlock.MouseLeftButtonUp += (object sender2, MouseButtonEventArgs e2) =>
                {
                    e2.Handled = true;

                    // Sub-item rows carry a WorkspaceSubItem as their data, unlike the
                    // WorkspaceItem casts above.
                    ViewModel.SubItemClicked((WorkspaceSubItem)GetWorkspaceItemDataContext(sender2));
                };
            });

        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {

            // The row's item is passed to the view model as its context menu opens.
            ViewModel.ContextMenuOpened((WorkspaceItem)GetWorkspaceItemDataContext(sender));
        }

        //Changed absolute path for source
        private void absolutePath_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ChangeToAbsolutePath((WorkspaceItem)GetWorkspaceItemDataContext(sender));
        }

        //Changed relative path for source
        private void relativePath_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ChangeToRelativePath((WorkspaceItem)GetWorkspaceItemDataContext(sender));
        }
    }
}
