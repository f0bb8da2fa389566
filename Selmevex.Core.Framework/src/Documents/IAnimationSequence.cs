using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Selmevex.Core.Framework.Documents
{
    /// <summary>
    /// An animation of a document: its steps in order, whether it plays, and its work instruction file.
    /// </summary>
    public interface IAnimationSequence : INotifyPropertyChanged
    {
        string Name { get; set; }
        ObservableCollection<IAnimationFrame> Frames { get; }
        PlayState PlayState { get; set; }
        string WorkInstruction { get; set; }
    }
}
