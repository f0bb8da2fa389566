// Stand-in for the CAD host's API: the apprentice server, which reads documents without the host's UI;
// here it opens the stand-in's XML documents in its own in-memory server.
namespace Inventor
{
    using System.Linq;

    public class ApprenticeServerComponent
    {
        private readonly ApplicationObject m_server = new ApplicationObject();

        public SoftwareVersion SoftwareVersion => m_server.SoftwareVersion;

        public Document Open(string FullDocumentName) => m_server.Documents.Open(FullDocumentName, false);

        public void Close()
        {
            foreach (Document document in m_server.Documents.Cast<Document>().ToList())
            {
                document.Close(true);
            }
        }
    }
}
