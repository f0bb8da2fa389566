// Stand-in for the CAD host's API: the camera of a view: the host's home view (looking from the front, right and top
// at the origin) over the view's extents; the stand-in renders nothing.
namespace Inventor
{
    public class ViewCameraObject : Camera, UnitVector
    {
        private readonly View m_view;

        internal ViewCameraObject(View view)
        {
            m_view = view;
        }

        public Point Eye { get; } = new PointObject(1, 1, 1);
        public Point Target { get; } = new PointObject(0, 0, 0);
        public UnitVector UpVector => this;
        double UnitVector.X => 0;
        double UnitVector.Y => 1;
        double UnitVector.Z => 0;
        public ViewOrientationTypeEnum ViewOrientationType { get; set; } = ViewOrientationTypeEnum.kIsoTopRightViewOrientation;

        public void GetExtents(out double Width, out double Height)
        {
            Width = m_view.Width;
            Height = m_view.Height;
        }

        // The view shows what it shows: nothing is drawn.
        public void Apply()
        {
        }

        public void SaveAsBitmapWithOptions(string FullFileName, int Width, int Height, NameValueMap Options) =>
            m_view.SaveAsBitmapWithOptions(FullFileName, Width, Height, Options);
    }
}
