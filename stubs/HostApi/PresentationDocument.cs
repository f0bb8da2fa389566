// Stand-in for the CAD host's API: a presentation document object, with the members that the callers read.
namespace Inventor
{
    public interface PresentationDocument
    {
        LightingStyle ActiveLightingStyle { get; set; }
        DisplaySettings DisplaySettings { get; }
        LightingStyles LightingStyles { get; }
    }
}
