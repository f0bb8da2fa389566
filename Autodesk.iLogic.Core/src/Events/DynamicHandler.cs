namespace iLogic.InventorEvents
{
    /// <summary>
    /// A group of the add-in's host event handlers that is connected only while it is needed (while documents with
    /// rules are open) and disconnected otherwise.
    /// </summary>
    public interface DynamicHandler
    {
        void AddHandlers();
        void RemoveHandlers();
    }

    /// <summary>All of the add-in's handler groups, connected, disconnected and let go of together (the core's EventsConnector.ExtraEvents).</summary>
    public interface InventorEventsAggregator : DynamicHandler
    {
        void Detach();
    }
}
