// Stand-in for the CAD host's API: what the MCP tools reach through the application: the add-ins (none here, so
// neither the iLogic add-in nor a translator is found), the design projects, the active view, the assembly events,
// transient geometry, the iLogic options; the active asset libraries are empty.
namespace Inventor
{
    public partial class ApplicationObject
    {
        public AssetLibrary ActiveAppearanceLibrary { get; } = new AssetLibraryObject("Appearances");
        public AssetLibrary ActiveMaterialLibrary { get; } = new AssetLibraryObject("Materials");
        public AssetLibraries AssetLibraries => EmptyCollection.Instance;
        public ApplicationAddIns ApplicationAddIns { get; } = new ApplicationAddInsObject();
        public DesignProjectManager DesignProjectManager { get; } = new DesignProjectManagerObject();
        public TransientGeometry TransientGeometry { get; } = new TransientGeometryObject();
        public iLogicOptions iLogicOptions { get; } = new iLogicOptionsObject();
        internal AssemblyEventsObject AssemblyEventsObject { get; } = new AssemblyEventsObject();
        public AssemblyEvents AssemblyEvents => AssemblyEventsObject;

        private readonly System.Collections.Generic.Dictionary<Document, ViewObject> m_views = new System.Collections.Generic.Dictionary<Document, ViewObject>();

        /// <summary>The view of the active document, the same one each time (null when no document is open).</summary>
        public View ActiveView
        {
            get
            {
                if (ActiveDocument == null)
                {
                    return null;
                }
                if (!m_views.TryGetValue(ActiveDocument, out ViewObject view))
                {
                    m_views[ActiveDocument] = view = new ViewObject(ActiveDocument);
                }
                return view;
            }
        }
    }
}
