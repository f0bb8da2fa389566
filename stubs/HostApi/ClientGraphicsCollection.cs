// Stand-in for the CAD host's API: the client graphics of a definition, by client id.
namespace Inventor
{
    public interface ClientGraphicsCollection : System.Collections.IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] ClientGraphics this[object Index] { get; }
        ClientGraphics Add(string ClientId);
    }
}
