// Stand-in for the CAD host's API: the components placed in an assembly.
namespace Inventor
{
    using System.Collections;

    public interface ComponentOccurrences : IEnumerable
    {
        ComponentOccurrence Add(string FullDocumentName, Matrix Position);
        int Count { get; }
        ComponentOccurrence get_ItemByName(string Name);
        [System.Runtime.CompilerServices.IndexerName("Item")] ComponentOccurrence this[int Index] { get; }
    }
}
