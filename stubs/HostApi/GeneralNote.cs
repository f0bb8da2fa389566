// Stand-in for the CAD host's API: a general note object, with the members that the callers read.
namespace Inventor
{
    public interface GeneralNote
    {
        string Text { get; }
    }
}
