// Stand-in for the CAD host's API: one element of a component pattern: the components it places.
namespace Inventor
{
    public interface OccurrencePatternElement
    {
        ComponentOccurrencesEnumerator Components { get; }
    }
}
