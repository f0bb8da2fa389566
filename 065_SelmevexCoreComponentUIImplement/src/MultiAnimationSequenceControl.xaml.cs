/*
 * Keeps one AnimationSequenceControl in MainPanel for each sequence in the
 * ProcessPlanningViewModel's AnimationSequences. All controls are rebuilt when the view model is
 * set or the collection resets, and single controls are added or removed on Add and Remove
 * notifications. Each child gets its own AnimationSequenceViewModel linked back to this view
 * model. When the view model reports a new SelectedAnimationFrameInfo, the frame is selected in
 * the child holding that sequence and the selection is cleared in every other child.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Component.UI.Interfaces.DataObjects;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for MultiAnimationSequenceControl.xaml
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)] //no obfuscation due to xaml bindings
    public partial class MultiAnimationSequenceControl
    {
        public MultiAnimationSequenceControl()
        {
            InitializeComponent();
        }

        public ProcessPlanningViewModel ViewModel
        {
            get { return (ProcessPlanningViewModel)DataContext; }
            set
            {
                // Handlers are detached from the previous view model first so it no longer drives
                // this control; the new value must be non-null because its collection is
                // dereferenced below.
                var oldViewModel = DataContext as ProcessPlanningViewModel;
                if (oldViewModel != null)
                {
                    oldViewModel.AnimationSequences.CollectionChanged -= AnimationSequencesCollectionChanged;
                    oldViewModel.PropertyChanged -= ViewModelPropertyChanged;
                }
                DataContext = value;
                // Children are rebuilt before subscribing, so the new collection is mirrored in
                // full and then tracked through change notifications.
                ResetSequenceControls();
                ViewModel.AnimationSequences.CollectionChanged += AnimationSequencesCollectionChanged;
                ViewModel.PropertyChanged += ViewModelPropertyChanged;
            }
        }

        private void ViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Matched by the property name string, so renaming that property silently breaks this
            // link.
            if (e.PropertyName == "SelectedAnimationFrameInfo")
                SelectSequenceStep(ViewModel.SelectedAnimationFrameInfo.Sequence, 
                                   ViewModel.SelectedAnimationFrameInfo.Frame);
        }

        private void SelectSequenceStep(IAnimationSequence sequence, IAnimationFrame frame)
        {
            // The foreach cast requires every MainPanel child to be an AnimationSequenceControl.
            foreach (AnimationSequenceControl asc in MainPanel.Children)
            {
                // Sequences are compared by reference, so only the exact instance gets the frame
                // and all others get null.
                asc.SelectedFrame = ReferenceEquals(asc.ViewModel.Sequence, sequence) ? frame : null;
            }
        }

        private void ResetSequenceControls()
        {
            foreach (var child in GetMainPanelChildrenCopy())
                MainPanel.Children.Remove(child);

            foreach (var sequence in ViewModel.AnimationSequences)
                AddSequenceControl(sequence);
        }

        /// <summary>
        /// The list copy lets callers remove children while iterating, which enumerating Children
        /// directly would not allow.
        /// </summary>
        private IEnumerable<AnimationSequenceControl> GetMainPanelChildrenCopy()
        {
            return MainPanel.Children.Cast<AnimationSequenceControl>().ToList();
        }

        private void AnimationSequencesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (IAnimationSequence sequence in e.NewItems)
                        AddSequenceControl(sequence);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (IAnimationSequence sequence in e.OldItems)
                        RemoveSequenceControl(sequence);
                    break;
                // Replace and Move throw, so the collection may change only by Add, Remove or
                // Reset.
                case NotifyCollectionChangedAction.Replace:
                    throw new NotSupportedException("Replace is not supported");
                case NotifyCollectionChangedAction.Move:
                    throw new NotSupportedException("Move is not supported");
                case NotifyCollectionChangedAction.Reset:
                    ResetSequenceControls();
                    break;
            }
        }

        private void AddSequenceControl(IAnimationSequence sequence)
        {
            // The 20-unit bottom margin leaves a gap between consecutive sequence controls.
            var control = new AnimationSequenceControl
                {
                    ViewModel = new AnimationSequenceViewModel(ViewModel, sequence),
                    Margin = new Thickness(0d, 0d, 0d, 20d)
                };
            MainPanel.Children.Add(control);
        }

        private void RemoveSequenceControl(IAnimationSequence sequence)
        {
            foreach (var sequenceControl in GetMainPanelChildrenCopy())
            {
                // Only the first control holding this exact sequence instance is removed.
                if (ReferenceEquals(sequenceControl.ViewModel.Sequence, sequence))
                {
                    MainPanel.Children.Remove(sequenceControl);
                    return;
                }
            }
        }

        private void AddAnimationSequenceClick(object sender, RoutedEventArgs e)
        {
            ViewModel.AddSequencePressed();
            // Scrolls to the bottom after the add request, where AddSequenceControl appends new
            // controls.
            MainScrollPanel.ScrollToBottom();
        }
    }
}
