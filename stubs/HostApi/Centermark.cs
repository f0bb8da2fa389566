// Stand-in for the CAD host's API: a centermark object, with the members that the callers read.
namespace Inventor
{
    public interface Centermark
    {
        ObjectTypeEnum Type { get; }
        CentermarkTypeEnum CentermarkType { get; }
        Style Style { get; }
        bool Visible { get; }
        Centerlines Centerlines { get; }
    }
}
