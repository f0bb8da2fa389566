// Stand-in for the CAD host's API: the document interface that the active document, event sinks, transactions and
// opening with options hand over; it converts to Document both ways that the callers use.
namespace Inventor
{
    public interface _Document : Document
    {
        SelectSet SelectSet { get; }
    }
}
