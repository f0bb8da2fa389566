using System.ComponentModel;

namespace Selmevex.Core.Framework.Documents
{
    /// <summary>
    /// The renderer's view of a document as the UI drives it: its camera (PropertyChanged "CameraSettings" when
    /// it moves), set at once without an animated transition.
    /// </summary>
    public interface IRenderView : INotifyPropertyChanged
    {
        CameraSettings CameraSettings { get; }
        void SetCameraSettingsDirect(CameraSettings settings);
    }
}
