// Stand-in for the CAD host's API: a sketch settings object, with the members that the callers read.
namespace Inventor
{
    public interface SketchSettings
    {
        string XSnapSpacing { get; set; }
        string YSnapSpacing { get; set; }
        int MinorLinesPerMajorGridLine { get; set; }
        int SnapsPerMinorGrid { get; set; }
        bool DisplayLineWeights { get; set; }
        LineWeightTypeEnum LineWeightType { get; set; }
    }
}
