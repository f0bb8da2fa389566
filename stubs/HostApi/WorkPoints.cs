// Stand-in for the CAD host's API: the work points of a part or assembly.
namespace Inventor
{
    using System.Collections;

    public interface WorkPoints : IEnumerable
    {
    }
}
