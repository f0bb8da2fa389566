// Stand-in for the CAD host's API: graphics that an add-in adds to a view.
namespace Inventor
{
    public interface ClientGraphics
    {
        GraphicsNode AddNode(int Id);
        void Delete();
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] GraphicsNode this[int Index] { get; }
    }
}
