// Stand-in for the CAD host's API: a sketch entity3 d object, with the members that the callers read.
namespace Inventor
{
    public interface SketchEntity3D
    {
        ObjectTypeEnum Type { get; }
    }
}
