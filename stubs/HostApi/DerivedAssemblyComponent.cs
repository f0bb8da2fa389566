// Stand-in for the CAD host's API: an assembly derived into a part.
namespace Inventor
{
    public interface DerivedAssemblyComponent
    {
    }
}
