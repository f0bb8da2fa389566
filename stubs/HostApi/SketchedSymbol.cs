// Stand-in for the CAD host's API: a sketched symbol object, with the members that the callers read.
namespace Inventor
{
    public interface SketchedSymbol
    {
        string Name { get; }
        ObjectTypeEnum Type { get; }
        bool Static { get; }
        bool LeaderVisible { get; }
    }
}
