// Stand-in for the CAD host's API: a view's camera.
namespace Inventor
{
    public partial class ViewObject
    {
        public Camera Camera => new CameraObject((DocumentObject)Document, this);
    }
}
