// Stand-in for the CAD host's API: the handler of the client operation events event OnClientOperation.
namespace Inventor
{
    public delegate void ClientOperationEventsSink_OnClientOperationEventHandler(string ClientId, string OperationName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
}
