// Stand-in for the CAD host's API: a component occurrence proxy object, with the members that the callers read.
namespace Inventor
{
    public interface ComponentOccurrenceProxy : ComponentOccurrence
    {
        ComponentOccurrence NativeObject { get; }
    }
}
