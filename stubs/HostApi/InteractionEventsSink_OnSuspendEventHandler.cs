// Stand-in for the CAD host's API: the handler of an interaction's OnSuspend event.
namespace Inventor
{
    public delegate void InteractionEventsSink_OnSuspendEventHandler();
}
