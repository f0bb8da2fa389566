// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): runs parse requests on the thread pool, one at a time a source; the host's hook says which files get the CAD parameters' names parsed too.
namespace ActiproSoftware.Text.Parsing.Implementation
{
    using System;
    using System.Threading.Tasks;

    public class ThreadedParseRequestDispatcher : IParseRequestDispatcher
    {
        private bool m_disposed;

        public static Func<string, bool> RequiresInventorParameterParsing { get; set; }

        public IParseData Parse(IParser parser, ITextSnapshot snapshot, string sourceKey)
        {
            if (m_disposed)
            {
                throw new ObjectDisposedException(nameof(ThreadedParseRequestDispatcher));
            }
            return Task.Run(() => parser.Parse(snapshot)).Result;
        }

        public void Dispose() => m_disposed = true;
    }
}
