using Selmevex.Core.Framework.Utility;
using Selmevex.Core.Framework.Utility.Math;

namespace Selmevex.Core.Framework.Documents
{
    /// <summary>
    /// A camera of a view: where it stands, what it looks at, its view direction, its projection, and the field
    /// of view in degrees (perspective) or the window size in metres (orthographic).
    /// </summary>
    public class CameraSettings
    {
        public Vector3d Position { get; set; } = new Vector3d();
        public Vector3d Target { get; set; } = new Vector3d();
        public Vector3d ViewDirection { get; set; } = new Vector3d(0, 0, -1);
        public EViewProjectionMode Projection { get; set; }
        public double FieldOfView { get; set; }

        public CameraSettings Clone()
        {
            return (CameraSettings)MemberwiseClone();
        }
    }
}
