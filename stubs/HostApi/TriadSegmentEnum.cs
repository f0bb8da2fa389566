// Stand-in for the CAD host's API: the part of the move triad that the user holds.
namespace Inventor
{
    public enum TriadSegmentEnum
    {
        kNoTriadSegment,
        kXAxisTriadSegment,
        kYAxisTriadSegment,
        kZAxisTriadSegment,
        kOriginTriadSegment
    }
}
