// Stand-in for the CAD host's API: the kinds of command bar.
namespace Inventor
{
    public enum CommandBarTypeEnum
    {
        kRegularCommandBar = 1,
    }
}
