// Stand-in for the CAD host's API: a drawing settings object, with the members that the callers read.
namespace Inventor
{
    public interface DrawingSettings
    {
        bool AlwaysUseBitmapsForShadedViews { get; set; }
        bool ApplySpecularEffect { get; set; }
        bool CrossHatchClipping { get; set; }
        string CustomPropertySourceFile { get; set; }
        bool DeferUpdates { get; set; }
        bool HighlightInvalidAnnotations { get; set; }
        bool PreserveOrphanedAnnotations { get; set; }
        string ReflectionEnvironmentFilePath { get; set; }
        bool ReflectionEnvironmentUseApplicationOptions { get; set; }
        BitmapResolutionTypeEnum BitmapResolution { get; set; }
        DimensionTextAlignmentEnum DimensionTextAlignment { get; set; }
        Color InvalidFeatureBasedAnnotationsColor { get; set; }
    }
}
