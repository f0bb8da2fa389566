// Stand-in for the CAD host's API: a part document and its component definition.
namespace Inventor
{
    public interface PartDocument : Document
    {
        PartComponentDefinition ComponentDefinition { get; }
        Materials Materials { get; }
        AssetsEnumerator MaterialAssets { get; }
        AssetsEnumerator AppearanceAssets { get; }
        object ActivatedObject { get; }
        string ActiveAnnotationsStandard { get; set; }
        LightingStyle ActiveLightingStyle { get; set; }
        Asset ActiveMaterial { get; set; }
        Asset ActiveAppearance { get; set; }
        SketchSettings SketchSettings { get; }
        DisplaySettings DisplaySettings { get; }
        LightingStyles LightingStyles { get; }
        PartEvents PartEvents { get; }
    }
}
