// Stand-in for the CAD host's API: a part derived into another part.
namespace Inventor
{
    public interface DerivedPartComponent
    {
    }
}
