// Stand-in for the CAD host's API: a sheet metal style object, with the members that the callers read.
namespace Inventor
{
    public interface SheetMetalStyle
    {
        string Name { get; }
    }
}
