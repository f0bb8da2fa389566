/*
 * Holds an animation sequence's name, play state, work instruction and ordered frames. Each setter
 * stores its value, then raises PropertyChanged with that property's name.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Selmevex.Core.Framework.Documents
{
    public class AnimationSequence : IAnimationSequence
    {
        private string m_name;
        private PlayState m_playState;
        private string m_workInstruction;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Created once and never replaced, so frame additions, removals and moves are reported
        /// only through the collection's own CollectionChanged, never through this class's
        /// PropertyChanged.
        /// </summary>
        public ObservableCollection<IAnimationFrame> Frames { get; } = new ObservableCollection<IAnimationFrame>();

        public string Name
        {
            get { return m_name; }
            set { m_name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); }
        }

        public PlayState PlayState
        {
            get { return m_playState; }
            // Playing and IsPlaying share one number, so setting either stores the same state.
            set { m_playState = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PlayState))); }
        }

        public string WorkInstruction
        {
            get { return m_workInstruction; }
            set { m_workInstruction = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(WorkInstruction))); }
        }
    }
}
