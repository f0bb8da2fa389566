// Stand-in for the CAD host's API: the segments of a drawing curve, one-based.
namespace Inventor
{
    public interface DrawingCurveSegments : System.Collections.IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")] DrawingCurveSegment this[int Index] { get; }
    }
}
