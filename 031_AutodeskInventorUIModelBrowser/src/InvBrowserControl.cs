// The model browser's view: a list of the visible entries of its root (InvBrowserRoot is that list), each drawn
// by the item template of Resources/Theme/Templates.xaml. The host owns the selection: clicks are sent to it
// (OnSelectedNodes) and it sets the selection back. Mouse, keyboard, scroll, drag, rename and tooltip events go to
// the host through BrowserUtil.BrowserEvents.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Autodesk.UIModel;

namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>
    /// Keeps the mouse, drag, rename and scroll state that turns raw WPF input into host events;
    /// the WPF list never changes the selection on its own.
    /// </summary>
    public class InvBrowserControl : ListBox
    {
        /// <summary>
        /// Height of the band at each edge of the viewport where DragScroll scrolls: with a
        /// 300-high viewport, Y in [0,16) scrolls up and Y above 284 scrolls down.
        /// </summary>
        private const double DragScrollMargin = 16d;

        private InvBrowserRoot _Root;
        /// <summary>
        /// Anchor for Shift ranges and F2; set on plain or Ctrl clicks, not on Shift clicks.
        /// </summary>
        private InvBrowserEntry _LastSelectedItem;
        /// <summary>
        /// Entry and part last reported with OnMouseEnter; compared on each move so the host hears
        /// only changes, and read by the hover timer.
        /// </summary>
        private InvBrowserEntry _MouseEntry;
        private BrowserPartEnum _MousePart;
        /// <summary>
        /// Ensures OnMouseEnterBlankArea is sent once per stay in the blank area, not on every
        /// move.
        /// </summary>
        private bool _MouseInBlank;
        /// <summary>
        /// Set on a left press on an entry and cleared on release or once a drag starts, so
        /// OnInitDragDrop is sent at most once per press.
        /// </summary>
        private Point? _DragStart;
        private double? _FrozenVerticalOffset;
        private InsertMarkAdorner _InsertMark;
        private readonly DispatcherTimer _HoverTimer;

        public InvBrowserControl()
        {
            // The entry's template selectors find their templates by key from the item up.
            Resources.MergedDictionaries.Add(Module.Templates);
            // FindResource throws when the key is missing, so the merge above must come first.
            ItemTemplate = (DataTemplate)FindResource("InvBrowserEntryTemplate");
            ItemContainerStyle = (Style)FindResource("InvBrowserEntryContainerStyle");
            // Only entries in view get containers, so ContainerFromItem returns null for the
            // others: GetItemRect then fails and SetInsertMark draws nothing.
            VirtualizingPanel.SetIsVirtualizing(this, true);
            Focusable = true;
            _HoverTimer = new DispatcherTimer { Interval = SystemParameters.MouseHoverTime };
            _HoverTimer.Tick += (s, e) =>
            {
                // One hover event per stay: the timer stops itself and is restarted only when the
                // entry or part under the mouse changes.
                _HoverTimer.Stop();
                // OnMouseLeave clears _MouseEntry, so a tick after the mouse left sends nothing.
                if (_MouseEntry != null)
                {
                    BrowserUtil.WithValidBrowserEvents(x => x.OnMouseHoverOver(_MouseEntry, _MousePart));
                }
            };
            // Registered on the list so that clicks, scrolls and tooltips raised inside any item's
            // template bubble up to these handlers.
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(_OnButtonClick));
            AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(_OnScrollChanged));
            AddHandler(FrameworkElement.ToolTipOpeningEvent, new ToolTipEventHandler(_OnToolTipOpening));
        }

        /// <summary>The browser shown; it is the list of items and the data context.</summary>
        public InvBrowserRoot Root
        {
            get { return _Root; }
            set
            {
                // The same object serves as data context and items, so template bindings to the
                // root and the entries share one source.
                _Root = value;
                DataContext = value;
                ItemsSource = value;
            }
        }

        internal InvBrowserEntry LastSelectedItem
        {
            get { return _LastSelectedItem; }
        }

        internal void SetLastSelectedItem(InvBrowserEntry entry)
        {
            _LastSelectedItem = entry;
        }

        internal void ClearLastSelected()
        {
            _LastSelectedItem = null;
        }

        /// <summary>The host refused a new name: the rename box stays open for another try.</summary>
        internal bool RetryingRename { get; set; }

        /// <summary>A click that selects one entry: the host decides and sets the selection back.</summary>
        internal void FireSelectItem(InvBrowserEntry entry, bool bSelectedByRMB)
        {
            // The anchor moves before the host is told, so a later Shift click ranges from this
            // entry even before the host sets the selection.
            _LastSelectedItem = entry;
            BrowserUtil.WithValidBrowserEvents(x => x.OnSelectedNodes(Root, new List<InvBrowserEntry> { entry }, bSelectedByRMB));
        }

        internal void ScrollEntryIntoView(InvBrowserEntry entry)
        {
            ScrollIntoView(entry);
        }

        /// <summary>Tells UI Automation clients which entries the new selection added and removed.</summary>
        internal void RaiseEntryUIASelectionEvent(InvBrowserEntry[] entries, List<InvBrowserEntry> oldEntries)
        {
            // Building peers is skipped when no UI Automation client listens for either event.
            if (!AutomationPeer.ListenerExists(AutomationEvents.SelectionItemPatternOnElementSelected)
                && !AutomationPeer.ListenerExists(AutomationEvents.SelectionItemPatternOnElementRemovedFromSelection))
            {
                return;
            }
            var peers = (UIElementAutomationPeer.CreatePeerForElement(this)?.GetChildren() ?? new List<AutomationPeer>())
                .OfType<ItemAutomationPeer>().ToList();
            foreach (var peer in peers)
            {
                var entry = peer.Item as InvBrowserEntry;
                // With new {A, B} and old {B, C}: A raises Selected, C raises
                // RemovedFromSelection, and B raises nothing.
                if (entries.Contains(entry) && !oldEntries.Contains(entry))
                {
                    peer.RaiseAutomationEvent(AutomationEvents.SelectionItemPatternOnElementSelected);
                }
                else if (!entries.Contains(entry) && oldEntries.Contains(entry))
                {
                    peer.RaiseAutomationEvent(AutomationEvents.SelectionItemPatternOnElementRemovedFromSelection);
                }
            }
        }

        #region Refresh of the list: the scroll position survives the reset

        /// <summary>
        /// Only the first call stores the offset, so nested freezes keep the position from before
        /// the outermost one; the expected order is begin, reset, ScrollToVerticalOffsetNow, end.
        /// </summary>
        internal void OnBeginFrozen()
        {
            if (_FrozenVerticalOffset == null)
            {
                _FrozenVerticalOffset = _ScrollViewer?.VerticalOffset;
            }
        }

        internal void ScrollToVerticalOffsetNow()
        {
            if (_FrozenVerticalOffset != null)
            {
                _ScrollViewer?.ScrollToVerticalOffset(_FrozenVerticalOffset.Value);
            }
        }

        /// <summary>
        /// After this, ScrollToVerticalOffsetNow does nothing until the next OnBeginFrozen.
        /// </summary>
        internal void OnEndFrozen()
        {
            _FrozenVerticalOffset = null;
        }

        #endregion

        #region Geometry for the host

        /// <summary>
        /// Searched in the visual tree on every read; null before the template is applied, which is
        /// why each caller checks it.
        /// </summary>
        private ScrollViewer _ScrollViewer
        {
            get { return _FindChild<ScrollViewer>(this); }
        }

        /// <summary>An entry's rectangle (its text's when bTextOnly), in this control's or the screen's coordinates.</summary>
        internal bool GetItemRect(InvBrowserEntry entry, bool bTextOnly, bool bInScreen, ref Point topLeft, ref Size size)
        {
            // Returns false and leaves topLeft and size unchanged when the entry has no container
            // or is not visible.
            FrameworkElement element = ItemContainerGenerator.ContainerFromItem(entry) as FrameworkElement;
            if (element != null && bTextOnly)
            {
                // Falls back to the whole row when the template has no element named
                // PART_TextBlock.
                element = _FindChild<FrameworkElement>(element, "PART_TextBlock") ?? element;
            }
            if (element == null || !element.IsVisible)
            {
                return false;
            }
            // Without bInScreen the point is relative to this control, not to the row.
            topLeft = bInScreen ? element.PointToScreen(new Point()) : element.TranslatePoint(new Point(), this);
            size = new Size(element.ActualWidth, element.ActualHeight);
            return true;
        }

        /// <summary>The visible area of the list, on the screen.</summary>
        internal bool GetScrollContentRect(ref Point topLeft, ref Size size)
        {
            var viewer = _ScrollViewer;
            if (viewer == null || !viewer.IsVisible)
            {
                return false;
            }
            topLeft = viewer.PointToScreen(new Point());
            size = new Size(viewer.ViewportWidth, viewer.ViewportHeight);
            return true;
        }

        internal double GetScrollBarOffset(bool bVertical)
        {
            var viewer = _ScrollViewer;
            return viewer == null ? 0 : bVertical ? viewer.VerticalOffset : viewer.HorizontalOffset;
        }

        /// <summary>
        /// Returns the offset read back after layout, which the ScrollViewer may have clamped to
        /// its range, so it can be less than nOffset.
        /// </summary>
        internal double SetScrollBarOffset(uint nOffset, bool bVertical)
        {
            var viewer = _ScrollViewer;
            if (viewer == null)
            {
                return 0;
            }
            if (bVertical)
            {
                viewer.ScrollToVerticalOffset(nOffset);
            }
            else
            {
                viewer.ScrollToHorizontalOffset(nOffset);
            }
            // Layout is forced so the offset read back reflects this scroll and not the previous
            // one.
            viewer.UpdateLayout();
            return GetScrollBarOffset(bVertical);
        }

        /// <summary>While dragging near the top or bottom edge (a screen point), the list scrolls by a line.</summary>
        internal bool DragScroll(Point screenPoint)
        {
            var viewer = _ScrollViewer;
            if (viewer == null)
            {
                return false;
            }
            Point pt = viewer.PointFromScreen(screenPoint);
            double before = viewer.VerticalOffset;
            // The point is converted to viewer coordinates; it scrolls one line toward the nearer
            // edge band and otherwise does nothing.
            if (pt.Y >= 0 && pt.Y < DragScrollMargin)
            {
                viewer.LineUp();
            }
            else if (pt.Y > viewer.ViewportHeight - DragScrollMargin && pt.Y <= viewer.ActualHeight)
            {
                viewer.LineDown();
            }
            viewer.UpdateLayout();
            // True only when the offset actually changed, so at the top or bottom it returns false
            // even in an edge band.
            return viewer.VerticalOffset != before;
        }

        internal void SetInsertMark(InvBrowserEntry entry, bool bAfter)
        {
            // Only one mark exists at a time; the previous one is removed first.
            ClearInsertMark();
            var container = ItemContainerGenerator.ContainerFromItem(entry) as UIElement;
            // Without a container or an adorner layer, no mark is drawn and _InsertMark stays
            // null.
            var layer = container == null ? null : AdornerLayer.GetAdornerLayer(container);
            if (layer != null)
            {
                _InsertMark = new InsertMarkAdorner(container, bAfter);
                layer.Add(_InsertMark);
            }
        }

        internal void ClearInsertMark()
        {
            if (_InsertMark != null)
            {
                AdornerLayer.GetAdornerLayer(_InsertMark.AdornedElement)?.Remove(_InsertMark);
                _InsertMark = null;
            }
        }

        /// <summary>A line above or below an entry: where the dragged nodes will go.</summary>
        private class InsertMarkAdorner : Adorner
        {
            private readonly bool _After;

            public InsertMarkAdorner(UIElement element, bool bAfter) : base(element)
            {
                _After = bAfter;
                // Not hit-testable, so the line never takes the mouse from the row beneath it
                // during a drag.
                IsHitTestVisible = false;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                // A 2-wide line across the row's width, on its bottom edge when bAfter and on its
                // top edge otherwise.
                double y = _After ? AdornedElement.RenderSize.Height : 0;
                drawingContext.DrawLine(new Pen(SystemColors.HighlightBrush, 2), new Point(0, y), new Point(AdornedElement.RenderSize.Width, y));
            }
        }

        #endregion

        #region Mouse and keyboard

        /// <summary>The entry and the named part (PART_...) of its template under an element of the visual tree.</summary>
        private InvBrowserEntry _HitEntry(object source, out BrowserPartEnum part)
        {
            part = BrowserPartEnum.PART_None;
            // Walks up from the element hit; the nearest element whose name maps to a part sets
            // part, and the walk ends at the row (its entry) or at this control (null: blank
            // area).
            for (var element = source as DependencyObject; element != null && element != this; element = _Parent(element))
            {
                var fe = element as FrameworkElement;
                if (part == BrowserPartEnum.PART_None && fe != null)
                {
                    part = BrowserUtil.BrowserPartNameToTypeEnum(fe.Name);
                }
                if (element is ListBoxItem item)
                {
                    return item.DataContext as InvBrowserEntry;
                }
            }
            return null;
        }

        private static DependencyObject _Parent(DependencyObject element)
        {
            // Content elements such as a Run are not Visuals and have no visual parent, so their
            // logical parent is used.
            return element is Visual || element is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
        }

        private static bool _InButton(object source)
        {
            // A press inside a button or text box of a row is left to that control; the walk stops
            // at the row, so controls outside rows do not count.
            for (var element = source as DependencyObject; element != null; element = _Parent(element))
            {
                if (element is ButtonBase || element is TextBoxBase)
                {
                    return true;
                }
                if (element is ListBoxItem)
                {
                    return false;
                }
            }
            return false;
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            BrowserUtil.WithValidBrowserEvents(x => x.OnMouseEnterBrowser(Root));
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            _HoverTimer.Stop();
            _MouseEntry = null;
            // Resetting both makes the next move send OnMouseEnter or OnMouseEnterBlankArea again.
            _MouseInBlank = false;
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            var entry = _HitEntry(e.OriginalSource, out BrowserPartEnum part);
            if (entry == null)
            {
                if (!_MouseInBlank)
                {
                    _MouseInBlank = true;
                    _MouseEntry = null;
                    BrowserUtil.WithValidBrowserEvents(x => x.OnMouseEnterBlankArea(Root));
                }
            }
            else if (entry != _MouseEntry || part != _MousePart)
            {
                _MouseInBlank = false;
                _MouseEntry = entry;
                _MousePart = part;
                BrowserUtil.WithValidBrowserEvents(x => x.OnMouseEnter(entry, part));
                _HoverTimer.Stop();
                _HoverTimer.Start();
            }
            // A drag begins once the mouse moves past the system drag distance on either axis
            // while the left button is held.
            if (_DragStart != null && e.LeftButton == MouseButtonState.Pressed)
            {
                Vector moved = e.GetPosition(this) - _DragStart.Value;
                if (Math.Abs(moved.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(moved.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    _DragStart = null;
                    BrowserUtil.WithValidBrowserEvents(x => x.OnInitDragDrop(Root));
                }
            }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Every left press first asks the host to close an open context menu.
            BrowserUtil.WithValidBrowserEvents(x => x.TryCloseContextMenu());
            if (_InButton(e.OriginalSource))
            {
                base.OnPreviewMouseLeftButtonDown(e);
                return;
            }
            var entry = _HitEntry(e.OriginalSource, out BrowserPartEnum part);
            if (entry == null)
            {
                base.OnPreviewMouseLeftButtonDown(e);
                return;
            }
            // The list does not select by itself: the host is told and sets the selection.
            e.Handled = true;
            Focus();
            // A double click is passed to the entry and neither starts a drag nor changes the
            // selection.
            if (e.ClickCount == 2)
            {
                entry.Fire_DoubleClick(part);
                return;
            }
            // Order: the drag origin is kept, the host hears the press, then the selection request
            // goes out.
            _DragStart = e.GetPosition(this);
            BrowserUtil.WithValidBrowserEvents(x => x.OnLButtonDown(entry, part));
            _SelectByClick(entry);
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            _DragStart = null;
            var entry = _HitEntry(e.OriginalSource, out BrowserPartEnum part);
            if (entry != null)
            {
                BrowserUtil.WithValidBrowserEvents(x => x.OnLButtonUp(entry, part));
            }
        }

        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            BrowserUtil.WithValidBrowserEvents(x => x.TryCloseContextMenu());
            var entry = _HitEntry(e.OriginalSource, out BrowserPartEnum part);
            // Right presses are always handled, so the list never selects on its own; a blank-area
            // press goes to the host with the root only.
            e.Handled = true;
            Focus();
            if (entry == null)
            {
                BrowserUtil.WithValidBrowserEvents(x => x.OnRButtonDown(Root));
                return;
            }
            // An unselected entry is selected alone first, so the menu applies to it; a selected
            // entry keeps the current multi-selection.
            if (!entry.IsSelected)
            {
                FireSelectItem(entry, true);
            }
            BrowserUtil.WithValidBrowserEvents(x => x.OnRButtonDown(entry, part));
        }

        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            // The context menu is requested on every right release, over rows and blank area
            // alike.
            e.Handled = true;
            BrowserUtil.WithValidBrowserEvents(x => x.OnContextMenu(Root));
        }

        protected override void OnQueryCursor(QueryCursorEventArgs e)
        {
            // The host's cursor wins; with no events sink or a null cursor, the default cursor is
            // used.
            var cursor = BrowserUtil.BrowserEvents?.OnQueryCursor(Root);
            if (cursor != null)
            {
                e.Cursor = cursor;
                e.Handled = true;
                return;
            }
            base.OnQueryCursor(e);
        }

        /// <summary>Ctrl adds or removes the entry, Shift takes the visible entries from the last one clicked.</summary>
        private void _SelectByClick(InvBrowserEntry entry)
        {
            // A snapshot of the currently selected entries, read from the entries and not from the
            // list's own selection.
            var selected = Root.Cast<InvBrowserEntry>().Where(x => x.IsSelected).ToList();
            // Shift needs an anchor with FlatIndex of at least 0. With anchor 7 and a click on 3,
            // indices 3 to 7 are sent, minus filtered or null ones, and the anchor stays at 7.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0 && _LastSelectedItem != null && _LastSelectedItem.FlatIndex >= 0)
            {
                int from = Math.Min(_LastSelectedItem.FlatIndex, entry.FlatIndex);
                int to = Math.Max(_LastSelectedItem.FlatIndex, entry.FlatIndex);
                var range = Enumerable.Range(from, to - from + 1).Select(i => (InvBrowserEntry)Root[i]).Where(x => x != null && !x.IsFiltered).ToList();
                BrowserUtil.WithValidBrowserEvents(x => x.OnSelectedNodes(Root, range, false));
                return;
            }
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                // Ctrl toggles the entry: if it was not in the snapshot, it is added.
                if (!selected.Remove(entry))
                {
                    selected.Add(entry);
                }
                _LastSelectedItem = entry;
                BrowserUtil.WithValidBrowserEvents(x => x.OnSelectedNodes(Root, selected, false));
                return;
            }
            FireSelectItem(entry, false);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // In the rename box, Enter commits its text and Escape passes null. The list's own key
            // handling is skipped for all its keys, so typing never moves through the list.
            if (e.OriginalSource is InvBrowserRenameBox box)
            {
                var editing = Root?.ItemEditingLabel;
                if (editing != null && (e.Key == Key.Enter || e.Key == Key.Escape))
                {
                    editing.StopEditLabel(e.Key == Key.Enter ? box.Text : null);
                    e.Handled = true;
                }
                return;
            }
            if (e.Key == Key.Delete)
            {
                BrowserUtil.WithValidBrowserEvents(x => x.OnKeyboardDelete(Root));
                e.Handled = true;
            }
            else if (e.Key == Key.F2)
            {
                (_LastSelectedItem ?? Root?.GetFirstSelectedItem())?.StartEditLabel();
                e.Handled = true;
            }
            else if (e.Key == Key.Apps || (e.Key == Key.F10 && (Keyboard.Modifiers & ModifierKeys.Shift) != 0))
            {
                BrowserUtil.WithValidBrowserEvents(x => x.OnContextMenu(Root));
                e.Handled = true;
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }
        }

        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnPreviewLostKeyboardFocus(e);
            // Focus leaving the rename box for a place outside this control commits the text,
            // unless the box's context menu is opening. Focus moving within the control does not
            // commit.
            if (e.OldFocus is InvBrowserRenameBox box && !box.IsContextMenuOpening && !IsAncestorOf(e.NewFocus as DependencyObject ?? this))
            {
                Root?.ItemEditingLabel?.StopEditLabel(box.Text);
            }
        }

        /// <summary>The buttons of an entry's template, by name: edit scope, blue dot, iProperties.</summary>
        private void _OnButtonClick(object sender, RoutedEventArgs e)
        {
            var button = e.OriginalSource as FrameworkElement;
            var entry = button?.DataContext as InvBrowserEntry;
            // Action buttons are left out here, and so is any click from an element without an
            // entry.
            if (entry == null || button is InvBrowserActionButton)
            {
                return;
            }
            switch (button.Name)
            {
                case "PART_EditScope":
                    BrowserUtil.WithValidBrowserEvents(x => x.OnClickEditScope(entry));
                    break;
                case "PART_BlueDot":
                    BrowserUtil.WithValidBrowserEvents(x => x.OnClickBlueDot(entry));
                    break;
                case "PART_IProperty":
                    BrowserUtil.WithValidBrowserEvents(x => x.OnShowIPropertyDialog(entry));
                    break;
                // Other names are left unhandled and bubble on.
                default:
                    return;
            }
            e.Handled = true;
        }

        private void _OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The host is told only when there is a real change; the flag says whether a
            // horizontal change took place.
            if (e.VerticalChange != 0 || e.HorizontalChange != 0)
            {
                BrowserUtil.WithValidBrowserEvents(x => x.OnScroll(Root, e.HorizontalChange != 0));
            }
        }

        /// <summary>The text's tooltip is the host's extended tooltip: its texts and images in a column.</summary>
        private void _OnToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var element = e.OriginalSource as FrameworkElement;
            // Only an entry's text part gets the host's tooltip; other tooltips open as usual.
            if (element == null || element.Name != "PART_TextBlock" || !(element.DataContext is InvBrowserEntry entry))
            {
                return;
            }
            var tooltip = BrowserUtil.BrowserEvents?.GetNodeTextToolTip(entry);
            // Marking the event handled suppresses the tooltip when the host has none.
            if (tooltip == null)
            {
                e.Handled = true;
                return;
            }
            var panel = new StackPanel();
            foreach (var item in tooltip.Items)
            {
                // Text items become a row with an optional badge; direct images are shown at their
                // own size; XAML images are shown only when they load.
                if (item is InvBrowserExtendedTooltipTextItem text)
                {
                    var line = new StackPanel { Orientation = Orientation.Horizontal };
                    line.Children.Add(new TextBlock { Text = text.Text });
                    if (ResourceCmdModules.LoadVectorImage(text.Badge) is UIElement badge)
                    {
                        line.Children.Add(badge);
                    }
                    panel.Children.Add(line);
                }
                else if (item is InvBrowserExtendedTooltipDirectImageItem image)
                {
                    panel.Children.Add(new Image { Source = image.Image, Stretch = Stretch.None });
                }
                else if (item is InvBrowserExtendedTooltipXAMLImageItem xaml && ResourceCmdModules.LoadVectorImage(xaml.XAMLUrl) is UIElement vector)
                {
                    panel.Children.Add(vector);
                }
            }
            // Rebuilt on every opening, so the host's latest content is shown.
            element.ToolTip = panel;
        }

        #endregion

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new InvBrowserControlAutomationPeer(this);
        }

        /// <summary>
        /// Depth-first search that returns the first element of type T, and of the given name when
        /// one is passed.
        /// </summary>
        private static T _FindChild<T>(DependencyObject parent, string name = null) where T : FrameworkElement
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found && (name == null || found.Name == name))
                {
                    return found;
                }
                var inner = _FindChild<T>(child, name);
                if (inner != null)
                {
                    return inner;
                }
            }
            return null;
        }
    }
}
