// Stand-in for the CAD host's API: the panel bar of an environment.
namespace Inventor
{
    public interface PanelBar
    {
        CommandBarList CommandBarList { get; }
    }
}
