// Stand-in for the CAD host's API: what the MCP tools read and change of ApplicationObject.
namespace Inventor
{
    public partial class ApplicationObject
    {
        public AssetLibrary ActiveAppearanceLibrary { get; set; }
        public AssetLibrary ActiveMaterialLibrary { get; set; }
        public View ActiveView { get; set; }
        public ApplicationAddIns ApplicationAddIns { get; set; }
        public AssemblyEvents AssemblyEvents { get; set; }
        public AssetLibraries AssetLibraries { get; set; } = EmptyCollection.Instance;
        public DesignProjectManager DesignProjectManager { get; set; }
        public TransientGeometry TransientGeometry { get; set; }
        public iLogicOptions iLogicOptions { get; set; }
    }
}
