using Selmevex.Core.Framework.Documents;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// A step of an animation sequence, with the sequence it is in; Frame is null when none is meant.
    /// </summary>
    public class AnimationSequenceFrameInfo
    {
        public AnimationSequenceFrameInfo(IAnimationSequence sequence, IAnimationFrame frame)
        {
            Sequence = sequence;
            Frame = frame;
        }

        public IAnimationSequence Sequence { get; }
        public IAnimationFrame Frame { get; }
    }
}
