// Stand-in for the CAD host's API: a sketch block definition object, with the members that the callers read.
namespace Inventor
{
    public interface SketchBlockDefinition
    {
        ObjectTypeEnum Type { get; }
        string Name { get; }
    }
}
