// Stand-in for the CAD host's API: the host's toolbars (command bars), found by internal name.
namespace Inventor
{
    public interface CommandBars : System.Collections.IEnumerable
    {
        [System.Runtime.CompilerServices.IndexerName("Item")] CommandBar this[object Index] { get; }
        CommandBar Add(string DisplayName, string InternalName, CommandBarTypeEnum CommandBarType = CommandBarTypeEnum.kRegularCommandBar, object ClientId = null);
    }
}
