// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the image of a node, by its index in the select image list.
namespace DevExpress.XtraTreeList
{
    using DevExpress.XtraTreeList.Nodes;

    public class GetSelectImageEventArgs : NodeEventArgs
    {
        public GetSelectImageEventArgs(TreeListNode node, int imageIndex)
            : base(node)
        {
            NodeImageIndex = imageIndex;
        }

        public int NodeImageIndex { get; set; }
    }
}
