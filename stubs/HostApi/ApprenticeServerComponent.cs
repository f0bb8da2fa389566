// Stand-in for the CAD host's API: the apprentice server, the host's document reader for standalone tools; it opens the stand-in's XML documents.
namespace Inventor
{
    using System.Linq;

    public class ApprenticeServerComponent
    {
        private readonly ApplicationObject m_host = new ApplicationObject();

        public SoftwareVersion SoftwareVersion => m_host.SoftwareVersion;
        public FileManager FileManager { get; } = new FileManagerObject();
        public FileSaveAs FileSaveAs => new FileSaveAs();

        /// <summary>The document of that file; null when there is no such file (the standalone tools test for null); a
        /// name that is no path throws.</summary>
        public ApprenticeServerDocument Open(string FullFileName) => !System.IO.File.Exists(System.IO.Path.GetFullPath(FullFileName)) ? null
            : new ApprenticeServerDocument(this, (DocumentObject)m_host.Documents.Open(FullFileName));

        /// <summary>Closes every document that the server has open; the server stays usable.</summary>
        public void Close()
        {
            foreach (DocumentObject document in m_host.Documents.Cast<DocumentObject>().ToList())
            {
                document.Close();
            }
        }
    }
}
