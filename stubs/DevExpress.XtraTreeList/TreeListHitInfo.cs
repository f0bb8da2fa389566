// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the node, column and part of a tree list at a point.
namespace DevExpress.XtraTreeList
{
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;

    public class TreeListHitInfo
    {
        internal TreeListHitInfo(TreeListNode node, TreeListColumn column, HitInfoType hitInfoType)
        {
            Node = node;
            Column = column;
            HitInfoType = hitInfoType;
        }

        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public HitInfoType HitInfoType { get; }

        /// <summary>The cell's (or header's) place.</summary>
        public System.Drawing.Rectangle Bounds { get; internal set; }
    }
}
