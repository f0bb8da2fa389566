/*
 * Holds one animation step's name, time and camera. Each setter stores the new value before
 * raising PropertyChanged with the property's name, so a handler that reads the property sees the
 * new value.
 */
using System.ComponentModel;

namespace Selmevex.Core.Framework.Documents
{
    public class AnimationFrame : IAnimationFrame
    {
        private string m_name;
        private int m_time;
        private CameraSettings m_camera;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return m_name; }
            set { m_name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); }
        }

        public int Time
        {
            get { return m_time; }
            set { m_time = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Time))); }
        }

        public CameraSettings Camera
        {
            get { return m_camera; }
            // Keeps the given object itself, not a copy, so later edits to its properties raise no
            // event here.
            set { m_camera = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Camera))); }
        }
    }
}
