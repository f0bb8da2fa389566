// Stand-in for the CAD host's API: the handler told when a change processor's run ends.
namespace Inventor
{
    public delegate void ChangeProcessorSink_OnTerminateEventHandler();
}
