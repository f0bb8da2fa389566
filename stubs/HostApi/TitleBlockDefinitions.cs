// Stand-in for the CAD host's API: a drawing's title block definitions.
namespace Inventor
{
    public interface TitleBlockDefinitions : System.Collections.IEnumerable
    {
    }
}
