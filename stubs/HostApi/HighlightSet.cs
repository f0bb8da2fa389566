// Stand-in for the CAD host's API: a set of highlighted objects in a document.
namespace Inventor
{
    public interface HighlightSet
    {
        void AddItem(object Item);
        void Clear();
    }
}
