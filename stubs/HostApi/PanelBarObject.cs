// Stand-in for the CAD host's API: the panel bar of an environment, with the toolbars it shows.
namespace Inventor
{
    public class PanelBarObject : PanelBar
    {
        public CommandBarList CommandBarList { get; } = new CommandBarListObject();
    }
}
