// Stand-in for the CAD host's API: the move triad of a running interaction (the stand-in shows no triad).
namespace Inventor
{
    public interface TriadEvents
    {
    }
}
