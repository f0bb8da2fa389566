// Stand-in for the CAD host's API: an operation that one client (add-in) asks of another: the handlers of every client hear it and may write their answer into the context.
namespace Inventor
{
    public class ClientOperationEventsObject : ClientOperationEvents
    {
        public event ClientOperationEventsSink_OnClientOperationEventHandler OnClientOperation;

        /// <summary>Without a handler the operation is not handled.</summary>
        public void FireOnClientOperation(string ClientId, string OperationName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventNotHandled;
            OnClientOperation?.Invoke(ClientId, OperationName, BeforeOrAfter, Context, out HandlingCode);
        }
    }
}
