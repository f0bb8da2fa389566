// Stand-in for the CAD host's API: the handler told before and after an assembly is loaded further.
namespace Inventor
{
    public delegate void AssemblyEventsSink_OnLoadStateChangeEventHandler(_AssemblyDocument DocumentObject, DocumentLoadStateEnum NewLoadState, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
}
