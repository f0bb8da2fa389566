// Stand-in for the CAD host's API: every control definition that add-ins created.
namespace Inventor
{
    public interface ControlDefinitions : System.Collections.IEnumerable
    {
        int Count { get; }
        ControlDefinition this[object Index] { get; }
    }
}
