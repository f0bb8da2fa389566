// Stand-in for the CAD host's API: the keys held down with a mouse event.
namespace Inventor
{
    [System.Flags]
    public enum ShiftStateEnum
    {
        kShiftStateNone = 0,
        kShiftStateShift = 1,
        kShiftStateCtrl = 2,
        kShiftStateAlt = 4
    }
}
