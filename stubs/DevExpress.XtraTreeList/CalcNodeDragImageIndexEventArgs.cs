// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the image shown for a node while it is dragged.
namespace DevExpress.XtraTreeList
{
    using DevExpress.XtraTreeList.Nodes;

    public class CalcNodeDragImageIndexEventArgs : NodeEventArgs
    {
        public CalcNodeDragImageIndexEventArgs(TreeListNode node, int imageIndex)
            : base(node)
        {
            ImageIndex = imageIndex;
        }

        public int ImageIndex { get; set; }
    }
}
