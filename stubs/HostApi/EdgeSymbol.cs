// Stand-in for the CAD host's API: a edge symbol object, with the members that the callers read.
namespace Inventor
{
    public interface EdgeSymbol
    {
        EdgeSymbolDefinition Definition { get; }
        ObjectTypeEnum Type { get; }
        Point2d Position { get; }
    }
}
