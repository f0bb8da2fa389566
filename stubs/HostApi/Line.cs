// Stand-in for the CAD host's API: a line object, with the members that the callers read.
namespace Inventor
{
    public interface Line
    {
        Point RootPoint { get; }
        UnitVector Direction { get; }
    }
}
