// Stand-in for the CAD host's API: an edge of a component seen in the assembly.
namespace Inventor
{
    public interface EdgeProxy
    {
        object NativeObject { get; }
    }
}
