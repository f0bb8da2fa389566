// Stand-in for DevExpress WinForms (DevExpress.Utils): what a drag-and-drop behaviour asks of the kind of control it works on: the items to drag, where a drop goes, and the drop itself.
namespace DevExpress.Utils.DragDrop
{
    using System.Drawing;
    using System.Windows.Forms;

    public abstract class DragDropSource
    {
        /// <summary>The items that a drag from the control takes (null: nothing to drag).</summary>
        public abstract object GetData(Control control);

        public abstract InsertType GetInsertType(Control target, Point clientPoint);

        public abstract void Drop(Control target, object data, Point clientPoint, InsertType insertType, DragDropActions action);
    }
}
