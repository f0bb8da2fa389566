// Stand-in for the CAD host's API: the private event type values that the callers name.
namespace Inventor
{
    public enum PrivateEventTypeEnum
    {
        kFileNameEvent,
    }
}
