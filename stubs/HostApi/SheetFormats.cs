// Stand-in for the CAD host's API: a collection of sheet formats, with the members that the callers read.
namespace Inventor
{
    public interface SheetFormats : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
