// Stand-in for the CAD host's API: a feature control frame object, with the members that the callers read.
namespace Inventor
{
    public interface FeatureControlFrame
    {
        string DatumIdentifier { get; }
        string Notes { get; }
        ObjectTypeEnum Type { get; }
        FeatureControlFrameProfileTypeEnum ProfileType { get; }
        string TopNotes { get; }
        FeatureControlFrameRows FeatureControlFrameRows { get; }
    }
}
