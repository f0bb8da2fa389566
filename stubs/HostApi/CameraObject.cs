// Stand-in for the CAD host's API: the camera of a view: an orientation is set, then applied to the document's view
// (kept with the document); nothing is drawn, so it saves no picture. It looks from the front, right and top at the
// origin (the host's home view) over the view's extents.
namespace Inventor
{
    public class CameraObject : Camera, UnitVector
    {
        private readonly DocumentObject m_document;
        private readonly View m_view;

        internal CameraObject(DocumentObject document, View view = null)
        {
            m_document = document;
            m_view = view;
            ViewOrientationType = document.ViewOrientation;
        }

        public Point Eye { get; } = new PointObject(1, 1, 1);
        public Point Target { get; } = new PointObject(0, 0, 0);
        public UnitVector UpVector => this;
        double UnitVector.X => 0;
        double UnitVector.Y => 1;
        double UnitVector.Z => 0;

        /// <summary>The view's size (800 by 600 without a view).</summary>
        public void GetExtents(out double Width, out double Height)
        {
            Width = m_view?.Width ?? 800;
            Height = m_view?.Height ?? 600;
        }

        public ViewOrientationTypeEnum ViewOrientationType { get; set; }

        /// <summary>The orientation that the document's view shows: the one set when Apply was last called.</summary>
        public ViewOrientationTypeEnum AppliedOrientation => m_document.ViewOrientation;

        public void Apply() => m_document.ViewOrientation = ViewOrientationType;

        public void SaveAsBitmapWithOptions(string FullFileName, int Width, int Height, NameValueMap Options) =>
            throw new System.NotSupportedException("The host stand-in renders nothing: no picture of the view can be saved.");
    }
}
