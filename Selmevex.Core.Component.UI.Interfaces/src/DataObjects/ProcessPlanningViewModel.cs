using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Selmevex.Core.Framework.Documents;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// A process plan: its steps, to which the selected or the visible entities of the document are assigned, and
    /// its animation sequences: steps added, removed, shown (their camera in the renderer view) and updated from
    /// the renderer's camera, and which sequence plays.
    /// </summary>
    public class ProcessPlanningViewModel : ObservableObject
    {
        private ProcessStep m_selectedProcessStep;
        private AnimationSequenceFrameInfo m_selectedAnimationFrameInfo;
        private AnimationSequenceFrameInfo m_contextAnimationFrameInfo;
        private bool m_isEditing;

        public ProcessPlanningViewModel()
        {
            ProcessSteps.CollectionChanged += (sender, e) => ProcessStep.Renumber(ProcessSteps);
        }

        public ObservableCollection<ProcessStep> ProcessSteps { get; } = new ObservableCollection<ProcessStep>();
        public ObservableCollection<IAnimationSequence> AnimationSequences { get; } = new ObservableCollection<IAnimationSequence>();

        /// <summary>The document's selected entities; the owner keeps it.</summary>
        public ICollection<int> SelectedEntityIds { get; set; } = new HashSet<int>();

        /// <summary>The document's visible entities; the owner keeps it.</summary>
        public ICollection<int> VisibleEntityIds { get; set; } = new HashSet<int>();

        public IRenderView RenderView { get; set; }

        public int ProcessPlanItemsCount => ProcessSteps.Count;

        public ProcessStep SelectedProcessStep
        {
            get { return m_selectedProcessStep; }
            set
            {
                if (m_selectedProcessStep != null)
                    m_selectedProcessStep.IsSelected = false;
                if (value != null)
                    value.IsSelected = true;
                Set(ref m_selectedProcessStep, value);
            }
        }

        /// <summary>Whether step names and assignments are being edited.</summary>
        public bool IsEditing
        {
            get { return m_isEditing; }
            set { Set(ref m_isEditing, value); }
        }

        public void ToggleEditing()
        {
            IsEditing = !IsEditing;
        }

        /// <summary>Down moves on only while some step follows the selected one, sub-steps included.</summary>
        public bool IsOkToMoveSelectionWithDownArrow()
        {
            var order = AllSteps(ProcessSteps).ToList();
            int index = order.IndexOf(SelectedProcessStep);
            return index >= 0 && index < order.Count - 1;
        }

        public void AssignToSelectedStepAdditive()
        {
            SelectedProcessStep?.Entities.UnionWith(SelectedEntityIds);
        }

        public void AssignToSelectedStepSubtractive()
        {
            SelectedProcessStep?.Entities.ExceptWith(SelectedEntityIds);
        }

        public void AssignCurrentPartVisibilityToSelectedStep()
        {
            if (SelectedProcessStep == null)
                return;
            SelectedProcessStep.Entities.Clear();
            SelectedProcessStep.Entities.UnionWith(VisibleEntityIds);
        }

        private static IEnumerable<ProcessStep> AllSteps(IEnumerable<ProcessStep> steps)
        {
            return steps.SelectMany(step => new[] { step }.Concat(AllSteps(step.Children)));
        }

        /// <summary>The one selected step of all sequences; selecting a step shows it.</summary>
        public AnimationSequenceFrameInfo SelectedAnimationFrameInfo
        {
            get { return m_selectedAnimationFrameInfo; }
            set
            {
                if (Set(ref m_selectedAnimationFrameInfo, value))
                    ShowFrame(value?.Frame);
            }
        }

        /// <summary>The step a context menu is open on, else null.</summary>
        public AnimationSequenceFrameInfo ContextAnimationFrameInfo
        {
            get { return m_contextAnimationFrameInfo; }
            private set { Set(ref m_contextAnimationFrameInfo, value); }
        }

        public void AddSequencePressed()
        {
            AnimationSequences.Add(new AnimationSequence { Name = "Sequence " + (AnimationSequences.Count + 1) });
        }

        public void RemoveSequencePressed(IAnimationSequence sequence)
        {
            AnimationSequences.Remove(sequence);
        }

        /// <summary>Adds a step at the end of the sequence with the renderer's camera, and selects it.</summary>
        public void NullItemPressed(IAnimationSequence sequence)
        {
            var frame = new AnimationFrame { Name = "Step " + (sequence.Frames.Count + 1), Time = 1, Camera = RenderView?.CameraSettings.Clone() };
            sequence.Frames.Add(frame);
            SelectedAnimationFrameInfo = new AnimationSequenceFrameInfo(sequence, frame);
        }

        public void RemoveFrame(IAnimationSequence sequence, IAnimationFrame frame)
        {
            sequence.Frames.Remove(frame);
        }

        /// <summary>The sequence plays; every other sequence is told that another one plays.</summary>
        public void PlayButtonPressed(IAnimationSequence sequence)
        {
            foreach (var each in AnimationSequences)
                each.PlayState = each == sequence ? PlayState.IsPlaying : PlayState.OtherIsPlaying;
        }

        public void StopButtonPressed()
        {
            foreach (var each in AnimationSequences)
                each.PlayState = PlayState.NotPlaying;
        }

        public void AnimationContextItemSet(AnimationSequenceFrameInfo info)
        {
            ContextAnimationFrameInfo = info.Frame == null ? null : info;
        }

        public void AnimationFrameClicked(AnimationSequenceFrameInfo info)
        {
            ShowFrame(info.Frame);
        }

        public void AnimationFrameDoubleClicked(AnimationSequenceFrameInfo info)
        {
            SelectedAnimationFrameInfo = info;
        }

        /// <summary>The step takes the renderer's camera.</summary>
        public void AnimationFrameUpdatePressed(AnimationSequenceFrameInfo info)
        {
            if (RenderView != null)
                info.Frame.Camera = RenderView.CameraSettings.Clone();
        }

        /// <summary>Asks for the sequence's work instruction file.</summary>
        public void WorkInstructionBrowsePressed(IAnimationSequence sequence)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { FileName = sequence.WorkInstruction ?? "" };
            if (dialog.ShowDialog() == true)
                sequence.WorkInstruction = dialog.FileName;
        }

        private void ShowFrame(IAnimationFrame frame)
        {
            if (frame?.Camera != null)
                RenderView?.SetCameraSettingsDirect(frame.Camera.Clone());
        }
    }
}
