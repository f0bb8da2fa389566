// Stand-in for the CAD host's API: the help viewer is not here; it keeps the topics it was asked to show.
namespace Inventor
{
    using System.Collections.Generic;

    public class HelpManagerObject : HelpManager
    {
        public List<string> ShownTopics { get; } = new List<string>();
        public HelpEvents HelpEvents { get; } = new HelpEventsObject();

        public void DisplayHelpTopic(string HelpFileName, string HelpTopic) => ShownTopics.Add(HelpFileName + "::" + HelpTopic);
        public void DisplayHelpContext(string HelpNamespace, int Context) => ShownTopics.Add(HelpNamespace + "::" + Context);
    }
}
