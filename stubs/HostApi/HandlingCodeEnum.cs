// Stand-in for the CAD host's API: what an event handler tells the host it did with the event.
namespace Inventor
{
    public enum HandlingCodeEnum
    {
        kEventNotHandled = 1,
        kEventHandled = 2,
        kEventCanceled = 3,
    }
}
