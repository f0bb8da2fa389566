/*
 * A ListBox of animation frames that reports clicks, double-clicks and right-click context targets
 * as events, each carrying the frame under the pointer. The frame is found by walking up the
 * visual tree from the hit element to its item container. A right-click records the current
 * selection (unless a context menu is already open), sets a working flag and raises ContextItemSet
 * with that frame. While that flag or the disable flag is set, selection changes skip base
 * handling and scrolling. Setting IsContextMenuOpen to false restores the recorded selection,
 * clears the working flag and raises ContextItemSet with null, so that property is what ends the
 * right-click state.
 */
using Selmevex.Core.Framework.Documents;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Carries the frame an event refers to; Frame is null when ContextItemSet reports the end of a
    /// right-click.
    /// </summary>
    public class AnimationTrackListBoxItemEventArgs : EventArgs
    {
        private readonly IAnimationFrame _Frame;

        public AnimationTrackListBoxItemEventArgs(IAnimationFrame frame)
        {
            _Frame = frame;
        }

        public IAnimationFrame Frame
        {
            get { return _Frame; }
        }
    }

    public class AnimationTrackListBox : ListBox, INotifyPropertyChanged
    {
        public event EventHandler<AnimationTrackListBoxItemEventArgs> ContextItemSet;

        public event EventHandler<AnimationTrackListBoxItemEventArgs> ClickedItem;

        public event EventHandler<AnimationTrackListBoxItemEventArgs> DoubleClickedItem;

        public event PropertyChangedEventHandler PropertyChanged;

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            IsEnabledChanged += AnimationTrackListBox_IsEnabledChanged;
        }

        void AnimationTrackListBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the control is disabled, the template element named Bd, if the template has
            // one, gets a transparent background.
            if (!(bool) e.NewValue)
            {
                Border b = Template.FindName("Bd", this) as Border;
                if (b != null)
                {
                    b.Background = Brushes.Transparent;
                }
            }
        }

        private bool _IsContextMenuOpen;

        /// <summary>
        /// PropertyChanged is raised only when the value actually changes, but every assignment of
        /// false runs ResetContextSelect, even when the menu was already closed.
        /// </summary>
        public bool IsContextMenuOpen
        {
            get { return _IsContextMenuOpen; }
            set
            {
                var oldValue = IsContextMenuOpen;
                _IsContextMenuOpen = value;
                if (oldValue != value && PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsContextMenuOpen"));
                }
                if (!_IsContextMenuOpen)
                {
                    ResetContextSelect();
                }
            }
        }

        private object _OldSelection;
        private bool _Working;
        private bool _DisableSelectionChanged;

        /// <summary>
        /// The selection is restored while _DisableSelectionChanged is set, so OnSelectionChanged
        /// skips base handling and scrolling for this programmatic change. _OldSelection is cleared
        /// afterwards, so a second reset sets SelectedItem to null.
        /// </summary>
        private void ResetContextSelect()
        {
            _DisableSelectionChanged = true;
            SelectedItem = _OldSelection;
            _DisableSelectionChanged = false;
            _OldSelection = null;

            _Working = false;
            InvokeContextItemSet(null);
        }

        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            var item = ContainerFromPoint(e.GetPosition(this)) as IAnimationFrame;
            if (item != null)
            {
                // Only the first right-click before the menu opens records the selection; later
                // right-clicks while it is open keep the originally recorded selection for
                // restoring.
                if (!IsContextMenuOpen)
                {
                    _OldSelection = SelectedItem;
                }
                // From here until ResetContextSelect runs, any selection change is kept from
                // reaching base.OnSelectionChanged.
                _Working = true;
                InvokeContextItemSet(item);
            }
            base.OnPreviewMouseRightButtonDown(e);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // Suppressed changes raise no SelectionChanged to subscribers and are not scrolled
            // into view; otherwise the first added item is scrolled into view.
            if (!_DisableSelectionChanged && !_Working)
            {
                base.OnSelectionChanged(e);
                if (e.AddedItems.Count > 0)
                {
                    ScrollIntoView(e.AddedItems[0]);
                }
            }
        }

        private void InvokeContextItemSet(IAnimationFrame item)
        {
            if (ContextItemSet != null)
            {
                ContextItemSet(this, new AnimationTrackListBoxItemEventArgs(item));
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (ClickedItem == null) return;

            // This is null when the pointer is over no item container, so clicks on empty space
            // raise nothing.
            var item = ContainerFromPoint(e.GetPosition(this));
            if (item is IAnimationFrame && item == SelectedItem)
            {
                // Only fire click events if they clicked on what is already selected
                ClickedItem(this, new AnimationTrackListBoxItemEventArgs((IAnimationFrame)item));
            }
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            if (DoubleClickedItem == null) return;

            var item = ContainerFromPoint(e.GetPosition(this));
            if (item is IAnimationFrame)
                DoubleClickedItem(this, new AnimationTrackListBoxItemEventArgs((IAnimationFrame)item));
        }

        /// <summary>
        /// Returns the data item for the container under point p, or null if nothing is hit, the
        /// walk reaches the list box itself, or the generator returns null. ItemFromContainer
        /// returns DependencyProperty.UnsetValue for elements that are not item containers, which
        /// is why the loop keeps climbing in that case.
        /// </summary>
        private object ContainerFromPoint(Point p)
        {
            var element = InputHitTest(p) as UIElement;
            if (element == null)
            {
                return null;
            }

            while (true)
            {
                // walk up the tree to find a AnimationViewModel data object, or the root listbox object (if we walk off the edge, which should not happen)
                if (element == this)
                {
                    return null;
                }

                object item = ItemContainerGenerator.ItemFromContainer(element);
                if (item == null)
                {
                    return null;
                }

                if (!item.Equals(DependencyProperty.UnsetValue))
                {
                    return item;
                }

                DependencyObject parent = System.Windows.Media.VisualTreeHelper.GetParent(element);
                // When the parent is not a UIElement, its own parent is tried instead.
                element = parent as UIElement ?? System.Windows.Media.VisualTreeHelper.GetParent(parent) as UIElement;
            }
        }
    }
}
