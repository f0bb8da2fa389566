// Stand-in for the CAD host's API: a sketch block object, with the members that the callers read.
namespace Inventor
{
    public interface SketchBlock
    {
        ObjectTypeEnum Type { get; }
        string Name { get; }
        ChildBlocks ChildBlocks { get; }
    }
}
