// Stand-in for the CAD host's API: the cursors an interaction may show.
namespace Inventor
{
    public enum CursorTypeEnum
    {
        kCursorTypeDefault,
        kCursorBuiltInCrosshair,
        kCursorBuiltInArrow
    }
}
