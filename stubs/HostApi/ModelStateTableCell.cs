// Stand-in for the CAD host's API: a model state table cell object, with the members that the callers read.
namespace Inventor
{
    public interface ModelStateTableCell
    {
        string Value { get; set; }
    }
}
