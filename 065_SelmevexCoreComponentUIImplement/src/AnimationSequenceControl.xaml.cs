/*
 * Forwards user actions on one animation sequence's frame list and buttons to the parent view
 * model reached through ViewModel.Parent. Each call passes the sequence from the view model and,
 * where needed, the frame from the event args or from the clicked element's DataContext. ViewModel
 * is only a typed view of DataContext, so every handler expects an AnimationSequenceViewModel to
 * be set before user input arrives. Selection changes are written back as a sequence and frame
 * pair unless playback is running. A timestamp shared by the time double-click handler and the
 * item double-click handler drops item double clicks that come within 100 ms after a time double
 * click.
 */
using System.Diagnostics.CodeAnalysis;
using Selmevex.Core.Framework.Documents;
using System;
using Selmevex.Core.Component.UI.Interfaces.DataObjects;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    //no obfuscation due to xaml bindings
    [SuppressMessage("ReSharper", "UseNullPropagation")]
    [System.Reflection.Obfuscation(Exclude = true)]
    public partial class AnimationSequenceControl
    {
        /// <summary>
        /// Time of the last double click on a frame's time element; because it starts at
        /// construction time, item double clicks in the first 100 ms after creation are also
        /// ignored.
        /// </summary>
        private DateTime timeDoubleClickTime = DateTime.Now;

        public AnimationSequenceControl()
        {
            InitializeComponent();
            // Each of these list box events carries its frame in
            // AnimationTrackListBoxItemEventArgs, which the handlers pass on unchanged.
            listBox1.DoubleClickedItem += ListBox1DoubleClickedItem;
            listBox1.ClickedItem += ListBox1ClickedItem;
            listBox1.ContextItemSet += ListBox1ContextItemSet;
        }

        /// <summary>
        /// Reads and writes the list box selection directly; setting null clears it, and
        /// ListBox1SelectionChanged then skips the null.
        /// </summary>
        public IAnimationFrame SelectedFrame
        {
            get { return (IAnimationFrame) listBox1.SelectedItem; }
            set { listBox1.SelectedItem = value; }
        }

        private void ListBox1ContextItemSet(object sender, AnimationTrackListBoxItemEventArgs e)
        {
            var viewModel = ViewModel;
            viewModel.Parent.AnimationContextItemSet(
                new AnimationSequenceFrameInfo(viewModel.Sequence, e.Frame));
        }

        private void ListBox1ClickedItem(object sender, AnimationTrackListBoxItemEventArgs e)
        {
            var viewModel = ViewModel;
            viewModel.Parent.AnimationFrameClicked(
                new AnimationSequenceFrameInfo(viewModel.Sequence, e.Frame));
        }

        private void ListBox1DoubleClickedItem(object sender, AnimationTrackListBoxItemEventArgs e)
        {
            // Example: a time double click at t and an item double click at t+60 ms give 60 ms,
            // which is not above 100, so nothing is forwarded; the same item double click at t+150
            // ms is forwarded.
            if (DateTime.Now - timeDoubleClickTime > TimeSpan.FromMilliseconds(100))
            {
                var viewModel = ViewModel;
                viewModel.Parent.AnimationFrameDoubleClicked(
                    new AnimationSequenceFrameInfo(viewModel.Sequence, e.Frame));
            }
        }

        public AnimationSequenceViewModel ViewModel
        {
            get { return (AnimationSequenceViewModel)DataContext; }
            set { DataContext = value; }
        }

        private void RemoveButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = ViewModel;
            // The button's DataContext is cast to IAnimationFrame, so this button must sit inside
            // a frame item for the cast to succeed.
            viewModel.Parent.RemoveFrame(viewModel.Sequence, (IAnimationFrame)((System.Windows.Controls.Button)sender).DataContext);
        }

        private void AddNewStepButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ViewModel.Parent.NullItemPressed(ViewModel.Sequence);
        }

        private void PlayButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = ViewModel;
            viewModel.Parent.PlayButtonPressed(viewModel.Sequence);
        }

        private void StopButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ViewModel.Parent.StopButtonPressed();
        }

        private void RemoveSequenceButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = ViewModel;
            viewModel.Parent.RemoveSequencePressed(viewModel.Sequence);
        }

        private void ListBox1SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Selection moves during playback are not reported back, and a null selection, as set
            // by MultiAnimationSequenceControl on the sequences that are not selected, is skipped
            // so clearing never writes frame info.
            if (ViewModel.Sequence.PlayState == PlayState.IsPlaying) return;
            if (SelectedFrame == null) return;
            ViewModel.SelectedAnimationFrameInfo = new AnimationSequenceFrameInfo(ViewModel.Sequence, SelectedFrame);
        }

        /// <summary>
        /// Adjusts Time in place on the frame bound to the clicked button by one, with no range
        /// check here and no call to the parent; DecrementTimeClick mirrors it.
        /// </summary>
        private void IncrementTimeClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ((IAnimationFrame)((System.Windows.Controls.Button)sender).DataContext).Time++;
        }

        private void DecrementTimeClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ((IAnimationFrame)((System.Windows.Controls.Button)sender).DataContext).Time--;
        }

        private void TimeDoubleClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Recorded so that ListBox1DoubleClickedItem ignores an item double click arriving
            // within 100 ms after this one.
            timeDoubleClickTime = DateTime.Now;
        }

        private void UpdateStepClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var animationFrame = (IAnimationFrame) ((System.Windows.Controls.Button)sender).DataContext;
            var viewModel = ViewModel;
            viewModel.Parent.AnimationFrameUpdatePressed(new AnimationSequenceFrameInfo(viewModel.Sequence, animationFrame));
        }

        private void ViewNameBoxGotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // Focusing a frame's name box makes that frame the list box selection, so editing a
            // name also selects its frame.
            listBox1.SelectedItem = ((System.Windows.Controls.TextBox)sender).DataContext;
        }

        private void ContextMenuOpened(object sender, System.Windows.RoutedEventArgs e)
        {
            // Mirrors the context menu's open state onto the list box; ContextMenuOpened and
            // ContextMenuClosed must both fire to keep the flag accurate.
            listBox1.IsContextMenuOpen = true;
        }

        private void ContextMenuClosed(object sender, System.Windows.RoutedEventArgs e)
        {
            listBox1.IsContextMenuOpen = false;
        }

        private void WorkInstructionBrowseButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ViewModel.Parent.WorkInstructionBrowsePressed(ViewModel.Sequence);
        }
    }
}
