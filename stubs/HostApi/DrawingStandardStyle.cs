// Stand-in for the CAD host's API: a drawing standard style object, with the members that the callers read.
namespace Inventor
{
    public interface DrawingStandardStyle
    {
        string Name { get; }
        ObjectDefaultsStyle ActiveObjectDefaults { get; }
    }
}
