// Stand-in for the CAD host's API: a bend note object, with the members that the callers read.
namespace Inventor
{
    public interface BendNote
    {
        string Text { get; }
    }
}
