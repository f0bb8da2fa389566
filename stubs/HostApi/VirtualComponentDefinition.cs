// Stand-in for the CAD host's API: the definition of a virtual component (no document, no model states).
namespace Inventor
{
    public interface VirtualComponentDefinition : ComponentDefinition
    {
    }
}
