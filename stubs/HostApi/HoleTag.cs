// Stand-in for the CAD host's API: a hole tag object, with the members that the callers read.
namespace Inventor
{
    public interface HoleTag
    {
        ObjectTypeEnum Type { get; }
        string Text { get; }
        string FormattedText { get; }
        bool Visible { get; }
        bool ShowLeader { get; }
    }
}
