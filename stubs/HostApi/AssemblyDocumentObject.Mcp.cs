// Stand-in for the CAD host's API: what the MCP tools read and change of AssemblyDocumentObject.
namespace Inventor
{
    public partial class AssemblyDocumentObject
    {
        public string ActiveAnnotationsStandard { get; set; }
        public LightingStyle ActiveLightingStyle { get; set; }
        public AssetsEnumerator AppearanceAssets { get; set; } = EmptyCollection.Instance;
        public DisplaySettings DisplaySettings { get; set; }
        public LightingStyles LightingStyles { get; set; } = EmptyCollection.Instance;
        public AssetsEnumerator MaterialAssets { get; set; } = EmptyCollection.Instance;
        public SketchSettings SketchSettings { get; set; }
    }
}
