// Stand-in for the CAD host's API: the controls of a panel or menu, by one-based index or internal name.
namespace Inventor
{
    public interface CommandControls : System.Collections.IEnumerable
    {
        int Count { get; }
        CommandControl this[object Index] { get; }
        CommandControl AddButton(ButtonDefinition ButtonDefinition, bool UseLargeIcon = false, bool ShowText = true,
            string TargetControlInternalName = "", bool InsertBeforeTargetControl = false);
        RibbonPanel Parent { get; }
        CommandControl AddSplitButtonMRU(ObjectCollection ButtonDefinitions, bool UseLargeIcon = false, bool ShowText = true, string TargetControlInternalName = "", bool InsertBeforeTargetControl = false);
    }
}
