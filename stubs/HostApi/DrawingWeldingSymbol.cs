// Stand-in for the CAD host's API: a drawing welding symbol object, with the members that the callers read.
namespace Inventor
{
    public interface DrawingWeldingSymbol
    {
        DrawingWeldingSymbolDefinitions Definitions { get; }
        ObjectTypeEnum Type { get; }
        Point2d Position { get; }
        Style Style { get; }
    }
}
