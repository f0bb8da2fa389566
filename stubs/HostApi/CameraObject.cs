// Stand-in for the CAD host's API: a view's camera: an orientation is set, then applied to the view; the stand-in
// renders nothing, so it saves no picture.
namespace Inventor
{
    public class CameraObject : Camera
    {
        public ViewOrientationTypeEnum ViewOrientationType { get; set; } = ViewOrientationTypeEnum.kIsoTopRightViewOrientation;

        /// <summary>The orientation that the view shows: the one set when Apply was last called.</summary>
        public ViewOrientationTypeEnum AppliedOrientation { get; private set; } = ViewOrientationTypeEnum.kIsoTopRightViewOrientation;

        public void Apply() => AppliedOrientation = ViewOrientationType;

        public void SaveAsBitmapWithOptions(string FullFileName, int Width, int Height, NameValueMap Options) =>
            throw new System.NotSupportedException("The host stand-in renders nothing: no picture of the view can be saved.");
    }
}
