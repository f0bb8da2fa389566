// Stand-in for the CAD host's API: the controls of a toolbar, one-based.
namespace Inventor
{
    public interface CommandBarControls : System.Collections.IEnumerable
    {
        int Count { get; }
        CommandBarControl this[object Index] { get; }
        CommandBarControl AddButton(ButtonDefinition ButtonDefinition, object Before = null);
        CommandBarControl AddPopup(CommandBar CommandBar, object Before = null);
    }
}
