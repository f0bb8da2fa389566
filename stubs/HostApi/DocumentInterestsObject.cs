// Stand-in for the CAD host's API: a document's add-in interests (none: no add-in keeps data in the stand-in's documents).
namespace Inventor
{
    using System.Collections;

    public class DocumentInterestsObject : DocumentInterests
    {
        public bool HasInterest(string ClientId) => false;
        public int Count => 0;
        public IEnumerator GetEnumerator() => new object[0].GetEnumerator();
    }
}
