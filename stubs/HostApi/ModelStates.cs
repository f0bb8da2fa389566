// Stand-in for the CAD host's API: the model states of a part or assembly, by name.
namespace Inventor
{
    public interface ModelStates
    {
        ModelState this[object Index] { get; }
    }
}
