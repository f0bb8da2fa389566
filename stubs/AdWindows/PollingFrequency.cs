// Stand-in for the ribbon control library: how often the communication center checks online.
namespace Autodesk.Internal.InfoCenter
{
    public enum PollingFrequency
    {
        Startup,
        Every4Hours,
        Daily,
        Weekly,
        Monthly
    }
}
