// Stand-in for the CAD host's API: a list of documents opened by the apprentice server.
namespace Inventor
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public class ApprenticeServerDocuments : ReadOnlyCollection<ApprenticeServerDocument>
    {
        internal ApprenticeServerDocuments(IList<ApprenticeServerDocument> documents) : base(documents)
        {
        }
    }
}
