// Stand-in for the CAD host's API: raises the modelling events; a parameter change is told after the new value is set.
namespace Inventor
{
    public class ModelingEventsObject : ModelingEvents
    {
        public event ModelingEventsSink_OnParameterChangeEventHandler OnParameterChange;
        public event ModelingEventsSink_OnDeleteEventHandler OnDelete;

        internal void ParameterChanged(Document document, Parameter parameter)
        {
            OnParameterChange?.Invoke((_Document)document, parameter, EventTimingEnum.kAfter, new NameValueMapObject(), out _);
        }
    }
}
