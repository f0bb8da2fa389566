// Stand-in for the CAD host's API: a row of a content center family table.
namespace Inventor
{
    public interface ContentTableRow
    {
        ContentFamily Parent { get; }
    }
}
