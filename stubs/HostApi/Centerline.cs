// Stand-in for the CAD host's API: a centerline object, with the members that the callers read.
namespace Inventor
{
    public interface Centerline
    {
        ObjectTypeEnum Type { get; }
        CenterlineTypeEnum CenterlineType { get; }
        CurveTypeEnum GeometryType { get; }
        Style Style { get; }
        bool Visible { get; }
    }
}
