// Stand-in for the CAD host's API: a sheet format object, with the members that the callers read.
namespace Inventor
{
    public interface SheetFormat
    {
        string Name { get; }
    }
}
