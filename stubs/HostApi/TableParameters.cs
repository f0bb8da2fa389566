// Stand-in for the CAD host's API: the parameters of a spreadsheet parameter table.
namespace Inventor
{
    public interface TableParameters : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
