// Stand-in for the CAD host's API: the handler told before and after a transaction is undone.
namespace Inventor
{
    public delegate void TransactionEventsSink_OnUndoEventHandler(Transaction TransactionObject, NameValueMap Context, EventTimingEnum BeforeOrAfter, ref HandlingCodeEnum HandlingCode);
}
