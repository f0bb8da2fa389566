// Stand-in for the CAD host's API: a drawing document as the standalone tools hold it.
namespace Inventor
{
    public interface _DrawingDocument : Document
    {
    }
}
