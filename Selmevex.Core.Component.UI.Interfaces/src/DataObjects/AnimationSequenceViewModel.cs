using Selmevex.Core.Framework.Documents;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// One animation sequence as its control shows it; what is done with it goes to the parent view-model, which
    /// also holds the one selected step of all sequences.
    /// </summary>
    public class AnimationSequenceViewModel : ObservableObject
    {
        public AnimationSequenceViewModel(ProcessPlanningViewModel parent, IAnimationSequence sequence)
        {
            Parent = parent;
            Sequence = sequence;
        }

        public ProcessPlanningViewModel Parent { get; }
        public IAnimationSequence Sequence { get; }

        public AnimationSequenceFrameInfo SelectedAnimationFrameInfo
        {
            get { return Parent.SelectedAnimationFrameInfo; }
            set { Parent.SelectedAnimationFrameInfo = value; }
        }
    }
}
