// Stand-in for the CAD host's API: the base of a document as the event sinks hand it over.
namespace Inventor
{
    public interface _Document
    {
    }
}
