// Stand-in for the CAD host's API: a drawing curve segment object, with the members that the callers read.
namespace Inventor
{
    public interface DrawingCurveSegment
    {
        ObjectTypeEnum Type { get; }
        Curve2dTypeEnum GeometryType { get; }
        bool HiddenLine { get; }
        bool Visible { get; }
        DrawingCurve Parent { get; }
    }
}
