// Stand-in for the CAD host's API: the attribute sets of an object (a document).
namespace Inventor
{
    public interface AttributeSets : System.Collections.IEnumerable
    {
    }
}
