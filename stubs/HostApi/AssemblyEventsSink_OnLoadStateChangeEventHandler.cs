// Stand-in for the CAD host's API: the handler of the assembly events event OnLoadStateChange.
namespace Inventor
{
    public delegate void AssemblyEventsSink_OnLoadStateChangeEventHandler(_AssemblyDocument DocumentObject, DocumentLoadStateEnum NewLoadState, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
