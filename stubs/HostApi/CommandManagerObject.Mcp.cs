// Stand-in for the CAD host's API: the private events posted for the next command, kept in order.
namespace Inventor
{
    public partial class CommandManagerObject
    {
        /// <summary>The events posted for the next command to take (e.g. the file that Place Component places).</summary>
        public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<PrivateEventTypeEnum, object>> PrivateEvents { get; } =
            new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<PrivateEventTypeEnum, object>>();

        public void ClearPrivateEvents() => PrivateEvents.Clear();

        public void PostPrivateEvent(PrivateEventTypeEnum EventType, object Data) =>
            PrivateEvents.Add(new System.Collections.Generic.KeyValuePair<PrivateEventTypeEnum, object>(EventType, Data));
    }
}
