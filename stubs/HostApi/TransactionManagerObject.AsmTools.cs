// Stand-in for the CAD host's API: the events of the transactions.
namespace Inventor
{
    public partial class TransactionManagerObject
    {
        public TransactionEvents TransactionEvents { get; } = new TransactionEventsObject();
    }
}
