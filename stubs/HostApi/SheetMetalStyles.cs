// Stand-in for the CAD host's API: a collection of sheet metal styles, with the members that the callers read.
namespace Inventor
{
    public interface SheetMetalStyles : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
