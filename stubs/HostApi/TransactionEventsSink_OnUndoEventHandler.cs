// Stand-in for the CAD host's API: the handler of the transaction events event OnUndo.
namespace Inventor
{
    public delegate void TransactionEventsSink_OnUndoEventHandler(Transaction TransactionObject, NameValueMap Context, EventTimingEnum BeforeOrAfter, out HandlingCodeEnum HandlingCode);
}
