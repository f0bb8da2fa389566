// Stand-in for the CAD host's API: a containing sketch block object, with the members that the callers read.
namespace Inventor
{
    public interface ContainingSketchBlock
    {
        string Name { get; }
    }
}
