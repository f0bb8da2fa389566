// Stand-in for the CAD host's API: a view's camera; nothing is drawn, so an update does nothing.
namespace Inventor
{
    public partial class ViewObject
    {
        public Camera Camera { get; } = new CameraObject();

        public void Update()
        {
        }
    }
}
