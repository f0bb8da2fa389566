// Stand-in for the CAD host's API: a drawing's border definitions.
namespace Inventor
{
    public interface BorderDefinitions : System.Collections.IEnumerable
    {
    }
}
