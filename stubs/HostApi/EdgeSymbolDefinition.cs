// Stand-in for the CAD host's API: a edge symbol definition object, with the members that the callers read.
namespace Inventor
{
    public interface EdgeSymbolDefinition
    {
        string Edges { get; }
        Style Style { get; }
        string HorizontalValue { get; }
        string UndefinedValue { get; }
        string VerticalValue { get; }
        EdgeSymbolIndicationTypeEnum IndicationType { get; }
        bool RangeOfValues { get; }
        bool ReferenceToISO { get; }
        bool SidesDefined { get; }
        bool StatesOfAllEdgesAroundProfile { get; }
        string UndefinedValueLower { get; }
    }
}
