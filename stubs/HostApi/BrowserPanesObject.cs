// Stand-in for the CAD host's API: a document's browser panes: its model browser (an assembly's "AmBrowserArrangement",
// a part's "PmDefault", a drawing's "DlHierarchy").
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

        /// <summary>The model browser, by its name (by the document's kind) or as the first pane.</summary>
        public BrowserPaneObject this[object Index] =>
            (Index is int i && i == 1) || (Index as string) == ModelBrowserName
                ? m_model ?? (m_model = new BrowserPaneObject(m_document))
                : throw new ArgumentException("No browser pane named " + Index);

        /// <summary>A part's "PmDefault", an assembly's "AmBrowserArrangement", a drawing's "DlHierarchy".</summary>
        internal string ModelBrowserName =>
            m_document is AssemblyDocumentObject ? "AmBrowserArrangement"
            : m_document.DocumentType == DocumentTypeEnum.kDrawingDocumentObject ? "DlHierarchy" : "PmDefault";

        public BrowserNodeDefinition GetNativeBrowserNodeDefinitionWithOptions(object NativeObject, NameValueMap Options) =>
            new NativeBrowserNodeDefinitionObject(NativeObject);

        public IEnumerator GetEnumerator() => new[] { this[ModelBrowserName] }.GetEnumerator();
    }
}
