// Stand-in for the CAD host's API: the events of an assembly's representations.
namespace Inventor
{
    public interface RepresentationEvents
    {
        event RepresentationEventsSink_OnActivatePositionalRepresentationEventHandler OnActivatePositionalRepresentation;
    }
}
