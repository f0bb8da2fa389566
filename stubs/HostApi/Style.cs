// Stand-in for the CAD host's API: a style object, with the members that the callers read.
namespace Inventor
{
    public interface Style
    {
        string Name { get; }
    }
}
