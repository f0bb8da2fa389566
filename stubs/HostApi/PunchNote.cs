// Stand-in for the CAD host's API: a punch note object, with the members that the callers read.
namespace Inventor
{
    public interface PunchNote
    {
        string Text { get; }
    }
}
