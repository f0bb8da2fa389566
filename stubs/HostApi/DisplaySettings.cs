// Stand-in for the CAD host's API: a display settings object, with the members that the callers read.
namespace Inventor
{
    public interface DisplaySettings
    {
        DisplayModeEnum NewWindowDisplayMode { get; set; }
        ProjectionTypeEnum NewWindowProjectionType { get; set; }
        bool UseRayTracingForRealisticDisplay { get; set; }
        RayTracingQualityEnum RayTracingQuality { get; set; }
        bool NewWindowShowAmbientShadows { get; set; }
        bool NewWindowShowGroundPlane { get; set; }
        bool NewWindowShowGroundReflections { get; set; }
        bool NewWindowShowGroundShadows { get; set; }
        bool NewWindowShowObjectShadows { get; set; }
        bool AreTexturesOn { get; set; }
        bool DisplaySilhouettes { get; set; }
        Color EdgeColor { get; set; }
        int HiddenLineDimmingPercent { get; set; }
        bool DepthDimming { get; set; }
    }
}
