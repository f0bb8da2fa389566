// Stand-in for the CAD host's API: the host's toolbars and menus, by internal name.
namespace Inventor
{
    public interface CommandBars : System.Collections.IEnumerable
    {
        int Count { get; }
        CommandBar this[object Index] { get; }
        CommandBar Add(string DisplayName, string InternalName, CommandBarTypeEnum CommandBarType = CommandBarTypeEnum.kRegularCommandBar, object ClientId = null);
    }
}
