// Stand-in for the CAD host's API: the move triad of an interaction; the host program shows none, so it raises nothing.
namespace Inventor
{
    public class TriadEventsObject : TriadEvents
    {
    }
}
