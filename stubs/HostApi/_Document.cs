// Stand-in for the CAD host's API: the document interface that the active document, transactions and opening with options use.
namespace Inventor
{
    public interface _Document : Document
    {
    }
}
