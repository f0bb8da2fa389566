/*
 * A toggle button with the group expand template; CopyConstructor returns a new button of this
 * type, not the base toggle button.
 */
namespace Autodesk.UIModel
{
    public class UIMListViewGroupExpandButton : UIMToggleButton
    {
        public UIMListViewGroupExpandButton() : base()
        {
            Template = UITemplate.ListViewGroupExpandButtonDefault;
        }

        public override UIMItem CopyConstructor()
        {
            return new UIMListViewGroupExpandButton();
        }
    }
}
