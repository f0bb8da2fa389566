// Stand-in for the CAD host's API: a transient geometry object, with the members that the callers read.
namespace Inventor
{
    public interface TransientGeometry
    {
        Matrix CreateMatrix();
    }
}
