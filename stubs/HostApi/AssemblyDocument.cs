// Stand-in for the CAD host's API: an assembly document and its component definition.
namespace Inventor
{
    /// <summary>
    /// Declares only part of the host's assembly document interface.
    /// </summary>
    public interface AssemblyDocument : Document, _AssemblyDocument, _Document
    {
        AssemblyComponentDefinition ComponentDefinition { get; }
        Materials Materials { get; }
        HighlightSet CreateHighlightSet();
        bool IsOpenLightweight { get; }
        AssetsEnumerator MaterialAssets { get; }
        AssetsEnumerator AppearanceAssets { get; }
        string ActiveAnnotationsStandard { get; set; }
        LightingStyle ActiveLightingStyle { get; set; }
        SketchSettings SketchSettings { get; }
        DisplaySettings DisplaySettings { get; }
        LightingStyles LightingStyles { get; }
        DocumentsEnumerator AllReferencedDocuments { get; }
        bool IsOpenExpress { get; }
    }
}
