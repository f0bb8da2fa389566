// Stand-in for the CAD host's API: the handler of an interaction's OnResume event.
namespace Inventor
{
    public delegate void InteractionEventsSink_OnResumeEventHandler();
}
