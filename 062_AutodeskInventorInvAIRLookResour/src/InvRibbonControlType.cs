// The kinds of the host's ribbon controls (their values go to the host as ints).
namespace Autodesk.Inventor.InvAIRLookResources
{
    public enum InvRibbonControlType
    {
        CT_Unknown,
        CT_Button,
        CT_ToggleButton,
        CT_MenuButton,
        CT_DropDown,
        CT_DropDownSplitButton,
        CT_ComboDropDown,
        CT_ComboDropDownSplitButton,
        CT_ChoiceDropDown,
        CT_Combo,
        CT_Gallery,
        CT_Separator,
        CT_Macro,
        CT_UnloadedCommand
    }
}
