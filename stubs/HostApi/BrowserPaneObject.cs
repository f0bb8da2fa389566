// Stand-in for the CAD host's API: a browser pane whose top node stands for the document; the nodes below it are its
// components (no features: the stand-in has no geometry).
namespace Inventor
{
    public class BrowserPaneObject : BrowserPane
    {
        private readonly BrowserPanesObject m_owner;

        internal BrowserPaneObject(BrowserPanesObject owner, string internalName, Document document)
        {
            m_owner = owner;
            InternalName = internalName;
            TopNode = new BrowserNodeObject(document, null);
        }

        public string InternalName { get; }
        public BrowserNode TopNode { get; }

        public void Activate() => m_owner.ActivePane = this;

        public void Delete() => m_owner.Panes.Remove(this);

        /// <summary>The node of a host object: the top node's or one below it, else an error as in the host.</summary>
        public BrowserNode GetBrowserNodeFromObject(object Object) =>
            ((BrowserNodeObject)TopNode).Find(Object) ?? throw new System.ArgumentException("The object has no node in this pane");
    }
}
