// Stand-in for the CAD host's API: the camera of a view (nothing is drawn: applying it changes nothing).
namespace Inventor
{
    public class CameraObject : Camera
    {
        public ViewOrientationTypeEnum ViewOrientationType { get; set; }

        public void Apply()
        {
        }
    }
}
