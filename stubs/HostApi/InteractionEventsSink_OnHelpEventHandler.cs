// Stand-in for the CAD host's API: the handler of F1 while an interaction runs.
namespace Inventor
{
    public delegate void InteractionEventsSink_OnHelpEventHandler(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
