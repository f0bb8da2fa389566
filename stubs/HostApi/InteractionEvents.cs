// Stand-in for the CAD host's API: an add-in's interactive command, started and stopped in the host.
namespace Inventor
{
    public interface InteractionEvents
    {
        event InteractionEventsSink_OnActivateEventHandler OnActivate;
        event InteractionEventsSink_OnTerminateEventHandler OnTerminate;
        event InteractionEventsSink_OnSuspendEventHandler OnSuspend;
        event InteractionEventsSink_OnResumeEventHandler OnResume;
        event InteractionEventsSink_OnHelpEventHandler OnHelp;
        void Start();
        void Stop();
        SelectEvents SelectEvents { get; }
        MouseEvents MouseEvents { get; }
        TriadEvents TriadEvents { get; }
        InteractionGraphics InteractionGraphics { get; }
        string StatusBarText { get; set; }
        bool InteractionDisabled { get; set; }
        void SetCursor(CursorTypeEnum CursorType, object CursorData = null, object HotSpotX = null);
        string Name { get; set; }
        KeyboardEvents KeyboardEvents { get; }
        Document TargetDocument { get; }
    }
}
