// Stand-in for the CAD host's API: a window that shows a document.
namespace Inventor
{
    public interface View
    {
        Document Document { get; }
        Camera Camera { get; }
    }
}
