// Stand-in for the CAD host's API: a leader note object, with the members that the callers read.
namespace Inventor
{
    public interface LeaderNote
    {
        string Text { get; }
    }
}
