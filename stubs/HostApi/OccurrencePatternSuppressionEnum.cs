// Stand-in for the CAD host's API: the occurrence pattern suppression values that the callers name.
namespace Inventor
{
    public enum OccurrencePatternSuppressionEnum
    {
    }
}
