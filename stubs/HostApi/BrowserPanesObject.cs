// Stand-in for the CAD host's API: a document's browser panes: an assembly's model browser ("AmBrowserArrangement").
namespace Inventor
{
    using System;
    using System.Collections;

    public partial class BrowserPanesObject : BrowserPanes
    {
        private readonly DocumentObject m_document;
        private BrowserPaneObject m_model;

        internal BrowserPanesObject(DocumentObject document)
        {
            m_document = document;
        }

        public BrowserPaneObject this[object Index] =>
            m_document is AssemblyDocumentObject && (string)Index == "AmBrowserArrangement"
                ? m_model ?? (m_model = new BrowserPaneObject(m_document))
                : throw new ArgumentException("No browser pane named " + Index);

        public BrowserNodeDefinition GetNativeBrowserNodeDefinitionWithOptions(object NativeObject, NameValueMap Options) =>
            new NativeBrowserNodeDefinitionObject(NativeObject);

        public IEnumerator GetEnumerator() => (m_document is AssemblyDocumentObject ? new[] { this["AmBrowserArrangement"] } : new BrowserPaneObject[0]).GetEnumerator();
    }
}
