// Stand-in for the CAD host's API: the camera of a view (its orientation is the document's).
namespace Inventor
{
    public partial class ViewObject
    {
        public Camera Camera => new CameraObject((DocumentObject)Document);
    }
}
