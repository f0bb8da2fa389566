// Stand-in for the CAD host's API: raises the change of an application option.
namespace Inventor
{
    public partial class ApplicationEventsObject
    {
        internal void ApplicationOptionChange(EventTimingEnum timing) =>
            OnApplicationOptionChange?.Invoke(timing, new NameValueMapObject(), out _);
    }
}
