// Stand-in for the CAD host's API: the events of a control definition: before its command starts, the handlers may give it inputs.
namespace Inventor
{
    public class ControlDefinitionEventsObject : ControlDefinitionEvents
    {
        public event ControlDefinitionEventsSink_OnCommandInputsEventHandler OnCommandInputs;

        /// <summary>The inputs that a handler gives the command, or null.</summary>
        public NameValueMap CommandInputs()
        {
            NameValueMap inputs = null;
            OnCommandInputs?.Invoke(EventTimingEnum.kBefore, new NameValueMapObject(), out inputs, out _);
            return inputs;
        }
    }
}
