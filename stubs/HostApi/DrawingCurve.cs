// Stand-in for the CAD host's API: a curve of a drawing view.
namespace Inventor
{
    public interface DrawingCurve
    {
        Point2d MidPoint { get; }
        object ModelGeometry { get; }
        DrawingView Parent { get; }
        DrawingCurveSegments Segments { get; }
    }
}
