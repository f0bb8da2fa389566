// Stand-in for the CAD host's API: a collection of custom parameter groups, with the members that the callers read.
namespace Inventor
{
    public interface CustomParameterGroups : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
