// Stand-in for the CAD host's API: a sketch entity object, with the members that the callers read.
namespace Inventor
{
    public interface SketchEntity
    {
        ObjectTypeEnum Type { get; }
    }
}
