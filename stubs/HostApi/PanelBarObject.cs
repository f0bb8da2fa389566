// Stand-in for the CAD host's API: an environment's panel bar with its command bars.
namespace Inventor
{
    public interface PanelBarObject
    {
        CommandBarList CommandBarList { get; }
    }
}
