// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): two sibling nodes to order by a column with custom sorting; Result below 0 puts the first before.
namespace DevExpress.XtraTreeList
{
    using System;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;

    public class CompareNodeValuesEventArgs : EventArgs
    {
        public CompareNodeValuesEventArgs(TreeListNode node1, TreeListNode node2, TreeListColumn column)
        {
            Node1 = node1;
            Node2 = node2;
            Column = column;
            NodeValue1 = node1.GetValue(column);
            NodeValue2 = node2.GetValue(column);
            SortOrder = column.SortOrder;
        }

        public System.Windows.Forms.SortOrder SortOrder { get; }

        public TreeListNode Node1 { get; }
        public TreeListNode Node2 { get; }
        public TreeListColumn Column { get; }
        public object NodeValue1 { get; }
        public object NodeValue2 { get; }
        public int Result { get; set; }
    }
}
