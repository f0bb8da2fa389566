// The kinds of the host's items that hold several commands (their values come from the host as ints).
namespace Autodesk.Inventor.InvAIRLookResources
{
    public enum InvMultiCommandItemType
    {
        eMenu,
        eSplitMenuButton,
        eToggleButton,
        eSplitToggleButton,
        eBrandMenu
    }
}
