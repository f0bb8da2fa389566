// Stand-in for the CAD host's API: a vertex of a component, seen in the assembly's space.
namespace Inventor
{
    public interface VertexProxy : Vertex
    {
        object NativeObject { get; }
    }
}
