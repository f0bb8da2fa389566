// Stand-in for the CAD host's API: the host's help events: F1 in the host, which an add-in may take over.
namespace Inventor
{
    public interface HelpEvents
    {
        event HelpEventsSink_OnHelpEventHandler OnHelp;
    }
}
