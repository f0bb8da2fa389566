using System.ComponentModel;

namespace Selmevex.Core.Framework.Documents
{
    /// <summary>
    /// A step of an animation sequence: its name, its duration (Time) and the camera it shows.
    /// </summary>
    public interface IAnimationFrame : INotifyPropertyChanged
    {
        string Name { get; set; }
        int Time { get; set; }
        CameraSettings Camera { get; set; }
    }
}
