// Stand-in for the CAD host's API: the kind of a ribbon panel's command control.
namespace Inventor
{
    public enum CommandControlTypesEnum
    {
        kButtonControl,
        kSplitButtonMRUCommandControl,
        kSplitButtonPopupCommandControl,
    }
}
