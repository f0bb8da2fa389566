// Stand-in for the CAD host's API: a document's browser panes: its model browser ("PmDefault" for a part,
// "AmBrowserArrangement" for an assembly, "DlHierarchy" for a drawing), found by one-based index or internal name.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class BrowserPanesObject : BrowserPanes
    {
        internal readonly List<BrowserPaneObject> Panes = new List<BrowserPaneObject>();

        internal BrowserPanesObject(Document document)
        {
            string name = document.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject ? "AmBrowserArrangement"
                : document.DocumentType == DocumentTypeEnum.kDrawingDocumentObject ? "DlHierarchy" : "PmDefault";
            Panes.Add(new BrowserPaneObject(this, name, document));
            ActivePane = Panes[0];
        }

        public BrowserPane ActivePane { get; internal set; }
        public int Count => Panes.Count;

        public BrowserPane this[object Index] =>
            Index is int i ? Panes[i - 1] : Panes.FirstOrDefault(p => p.InternalName == (string)Index) ?? throw new ArgumentException("No browser pane " + Index);

        public IEnumerator GetEnumerator() => Panes.GetEnumerator();

        public BrowserPanesEventsObject BrowserPanesEvents { get; } = new BrowserPanesEventsObject();
        BrowserPanesEvents BrowserPanes.BrowserPanesEvents => BrowserPanesEvents;
    }
}
