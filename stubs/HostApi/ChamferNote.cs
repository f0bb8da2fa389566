// Stand-in for the CAD host's API: a chamfer note object, with the members that the callers read.
namespace Inventor
{
    public interface ChamferNote
    {
        string Text { get; }
    }
}
