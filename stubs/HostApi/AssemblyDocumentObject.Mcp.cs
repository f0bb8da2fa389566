// Stand-in for the CAD host's API: what the MCP tools read and set of an assembly: the active annotation standard and
// lighting style as plain values; no assets, lighting styles, display or sketch settings.
namespace Inventor
{
    public partial class AssemblyDocumentObject : _AssemblyDocument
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
