// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a column dragged over the tree list, and whether it may be dropped there
// (columns are not dragged here: shown and hidden through the customization form).
namespace DevExpress.XtraTreeList
{
    using System;

    public class DragObjectOverEventArgs : EventArgs
    {
        public DragObjectOverEventArgs(object dragObject)
        {
            DragObject = dragObject;
        }

        public object DragObject { get; }
        public TreeListDropInfo DropInfo { get; } = new TreeListDropInfo();
    }
}
