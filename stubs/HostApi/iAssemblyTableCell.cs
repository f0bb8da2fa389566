// Stand-in for the CAD host's API: a i assembly table cell object, with the members that the callers read.
namespace Inventor
{
    public interface iAssemblyTableCell
    {
        string Value { get; set; }
    }
}
