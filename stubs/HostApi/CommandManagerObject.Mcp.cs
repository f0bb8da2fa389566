// Stand-in for the CAD host's API: what the MCP tools read and change of CommandManagerObject.
namespace Inventor
{
    public partial class CommandManagerObject
    {
        public void ClearPrivateEvents() => throw new System.NotSupportedException("ClearPrivateEvents: the host stand-in does not do this.");
        public void PostPrivateEvent(PrivateEventTypeEnum EventType, object Data) => throw new System.NotSupportedException("PostPrivateEvent: the host stand-in does not do this.");
    }
}
