/*
 * The projection a camera uses; it decides how CameraSettings.FieldOfView is read.
 */
namespace Selmevex.Core.Framework.Utility
{
    public enum EViewProjectionMode
    {
        Perspective,
        Orthographic,
    }
}
