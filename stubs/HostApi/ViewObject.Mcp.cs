// Stand-in for the CAD host's API: the camera of a view.
namespace Inventor
{
    public partial class ViewObject
    {
        public Camera Camera { get; } = new CameraObject();
    }
}
