// Stand-in for the CAD host's API: a i part table cell object, with the members that the callers read.
namespace Inventor
{
    public interface iPartTableCell
    {
        string Value { get; set; }
    }
}
