// Stand-in for the CAD host's API: the handler told before and after a transaction is redone.
namespace Inventor
{
    public delegate void TransactionEventsSink_OnRedoEventHandler(Transaction TransactionObject, NameValueMap Context, EventTimingEnum BeforeOrAfter, ref HandlingCodeEnum HandlingCode);
}
