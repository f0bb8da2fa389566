// Stand-in for the CAD host's API: what a selection may pick.
namespace Inventor
{
    public enum SelectionFilterEnum
    {
        kAssemblyOccurrenceFilter,
        kAssemblyLeafOccurrenceFilter,
    }
}
