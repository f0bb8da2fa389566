// Stand-in for the CAD host's API: a sheet metal component definition object, with the members that the callers read.
namespace Inventor
{
    public interface SheetMetalComponentDefinition : PartComponentDefinition
    {
        SheetMetalStyles SheetMetalStyles { get; }
        bool HasFlatPattern { get; }
        FlatPattern FlatPattern { get; }
    }
}
