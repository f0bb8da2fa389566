// Stand-in for the CAD host's API: the state of the host's main window.
namespace Inventor
{
    public enum WindowsSizeEnum
    {
        kNormalWindow,
        kMaximize,
        kMinimize,
    }
}
