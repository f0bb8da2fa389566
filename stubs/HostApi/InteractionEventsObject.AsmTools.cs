// Stand-in for the CAD host's API: an interaction's name, status bar text and selection (made when first asked for).
namespace Inventor
{
    public partial class InteractionEventsObject
    {
        public string Name { get; set; } = "";
        public string StatusBarText { get; set; } = "";
        internal SelectEventsObject SelectEventsObject { get; private set; }
        public SelectEvents SelectEvents => SelectEventsObject ?? (SelectEventsObject = new SelectEventsObject());
    }
}
