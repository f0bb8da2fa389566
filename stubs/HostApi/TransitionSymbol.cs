// Stand-in for the CAD host's API: a transition symbol object, with the members that the callers read.
namespace Inventor
{
    public interface TransitionSymbol
    {
        TransitionSymbolDefinition Definition { get; }
        ObjectTypeEnum Type { get; }
        Point2d Position { get; }
    }
}
