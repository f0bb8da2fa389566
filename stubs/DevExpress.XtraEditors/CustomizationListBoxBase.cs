// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the list of a customization form: its items are the hidden elements, and
// a double-click on one shows it again.
namespace DevExpress.XtraEditors.Customization
{
    using System.Drawing;
    using System.Windows.Forms;

    public class CustomizationListBoxBase : ListBox
    {
        public object ItemByPoint(Point point)
        {
            int index = IndexFromPoint(point);
            return index >= 0 && index < Items.Count ? Items[index] : null;
        }

        public virtual bool CanPressItem(object item) => item != null;

        /// <summary>Shows the element again; it leaves the list.</summary>
        protected virtual void DoShowItem(object item)
        {
            Items.Remove(item);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            object item = ItemByPoint(e.Location);
            if (CanPressItem(item))
            {
                DoShowItem(item);
            }
        }
    }
}
