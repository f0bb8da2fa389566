// Stand-in for the CAD host's API: whether an event comes before or after what it tells of.
namespace Inventor
{
    public enum EventTimingEnum
    {
        kBefore = 1,
        kAfter = 2,
        kAbort = 3,
        kEventTimingAfter = kAfter,
    }
}
