/*
 * Selector behaviors: act on a selection change or on a button click.
 */
namespace Autodesk.UIModel
{
    public enum ESelectorBehavior
    {
        SelectionChanged = 0,
        ButtonClicked = 1
    }
}
