// Stand-in for the CAD host's API: the kind of a command bar.
namespace Inventor
{
    public enum CommandBarTypeEnum
    {
        kRegularCommandBar = 1,
        kShortCutMenuCommandBar,
    }
}
