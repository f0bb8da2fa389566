// Stand-in for the CAD host's API: the events of an assembly's representations.
namespace Inventor
{
    public class RepresentationEventsObject : RepresentationEvents
    {
        public event RepresentationEventsSink_OnActivatePositionalRepresentationEventHandler OnActivatePositionalRepresentation;

        internal void ActivatePositionalRepresentation(AssemblyDocument document, PositionalRepresentation representation)
        {
            HandlingCodeEnum handlingCode = HandlingCodeEnum.kEventNotHandled;
            // Only the after notice is raised here; the host also notifies before activation.
            OnActivatePositionalRepresentation?.Invoke(document, representation, EventTimingEnum.kAfter, new NameValueMapObject(), ref handlingCode);
        }
    }
}
