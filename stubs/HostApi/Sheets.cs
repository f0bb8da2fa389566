// Stand-in for the CAD host's API: the sheets of a drawing.
namespace Inventor
{
    public interface Sheets : System.Collections.IEnumerable
    {
    }
}
