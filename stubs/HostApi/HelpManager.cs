// Stand-in for the CAD host's API: the host's help viewer.
namespace Inventor
{
    public interface HelpManager
    {
        HelpEvents HelpEvents { get; }
        void DisplayHelpTopic(string HelpFileName, string HelpTopic);
        void DisplayHelpContext(string HelpNamespace, int Context);
    }
}
