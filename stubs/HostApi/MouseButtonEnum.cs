// Stand-in for the CAD host's API: the mouse buttons.
namespace Inventor
{
    public enum MouseButtonEnum
    {
        kLeftMouseButton = 1,
        kRightMouseButton = 2,
        kMiddleMouseButton = 4
    }
}
