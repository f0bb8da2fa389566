// Stand-in for the CAD host's API: a collection of sketch entities, with the members that the callers read.
namespace Inventor
{
    public interface SketchEntities : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
