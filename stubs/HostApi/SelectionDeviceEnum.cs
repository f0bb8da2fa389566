// Stand-in for the CAD host's API: the device that picked an object (the host program's pick is the graphics window).
namespace Inventor
{
    public enum SelectionDeviceEnum
    {
        kGraphicsWindowSelection,
    }
}
