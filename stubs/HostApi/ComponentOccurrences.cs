// Stand-in for the CAD host's API: the components placed in an assembly.
namespace Inventor
{
    using System.Collections;

    public interface ComponentOccurrences : IEnumerable
    {
        ComponentOccurrence Add(string FullDocumentName, Matrix Position);
    }
}
