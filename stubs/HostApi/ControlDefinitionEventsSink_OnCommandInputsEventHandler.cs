// Stand-in for the CAD host's API: the handler of the control definition events event OnCommandInputs.
namespace Inventor
{
    public delegate void ControlDefinitionEventsSink_OnCommandInputsEventHandler(EventTimingEnum BeforeOrAfter, NameValueMap Context, out NameValueMap Inputs, out HandlingCodeEnum HandlingCode);
}
