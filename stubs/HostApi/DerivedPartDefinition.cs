// Stand-in for the CAD host's API: what a part derives from another part.
namespace Inventor
{
    public interface DerivedPartDefinition
    {
    }
}
