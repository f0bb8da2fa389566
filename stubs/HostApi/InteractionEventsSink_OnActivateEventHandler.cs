// Stand-in for the CAD host's API: the handler of an interaction's OnActivate event.
namespace Inventor
{
    public delegate void InteractionEventsSink_OnActivateEventHandler();
}
