// Stand-in for the CAD host's API: a face of a component seen in the assembly.
namespace Inventor
{
    public interface FaceProxy
    {
        object NativeObject { get; }
    }
}
