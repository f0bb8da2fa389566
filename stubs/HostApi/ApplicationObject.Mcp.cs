// Stand-in for the CAD host's API: what the MCP tools reach through the application: the design projects, the
// assembly events, transient geometry, the iLogic options; the active asset libraries are empty.
namespace Inventor
{
    public partial class ApplicationObject
    {
        public AssetLibrary ActiveAppearanceLibrary { get; } = new AssetLibraryObject("Appearances");
        public AssetLibrary ActiveMaterialLibrary { get; } = new AssetLibraryObject("Materials");
        public AssetLibraries AssetLibraries => EmptyCollection.Instance;
        public iLogicOptions iLogicOptions { get; } = new iLogicOptionsObject();
    }
}
