// Stand-in for the CAD host's API: the events of an operation that one client asks of another.
namespace Inventor
{
    public interface ClientOperationEvents
    {
        event ClientOperationEventsSink_OnClientOperationEventHandler OnClientOperation;
        void FireOnClientOperation(string ClientId, string OperationName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    }
}
