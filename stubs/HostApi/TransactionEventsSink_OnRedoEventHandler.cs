// Stand-in for the CAD host's API: the handler of the transaction events event OnRedo.
namespace Inventor
{
    public delegate void TransactionEventsSink_OnRedoEventHandler(Transaction TransactionObject, NameValueMap Context, EventTimingEnum BeforeOrAfter, out HandlingCodeEnum HandlingCode);
}
