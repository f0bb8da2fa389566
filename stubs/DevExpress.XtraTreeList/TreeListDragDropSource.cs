// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a tree list as the source and target of a drag-and-drop behaviour: the selected
// nodes are dragged; the upper or lower quarter of a row puts them before or after it, the middle under it.
namespace DevExpress.XtraTreeList
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.Utils.DragDrop;
    using DevExpress.XtraTreeList.Nodes;

    public class TreeListDragDropSource : DragDropSource
    {
        public override object GetData(Control control)
        {
            var tree = (TreeList)control;
            List<TreeListNode> nodes = tree.Selection.Count > 0 ? tree.Selection.ToList() : new List<TreeListNode>();
            if (nodes.Count == 0 && tree.FocusedNode != null)
            {
                nodes.Add(tree.FocusedNode);
            }
            return nodes.Count == 0 ? null : nodes;
        }

        public override InsertType GetInsertType(Control target, Point clientPoint)
        {
            if (!(((TreeList)target).GetNodeAt(clientPoint) is TreeListNode node))
            {
                return InsertType.None;
            }
            Rectangle row = node.Bounds;
            int offset = clientPoint.Y - row.Top;
            return offset < row.Height / 4 ? InsertType.Before : offset >= row.Height * 3 / 4 ? InsertType.After : InsertType.AsChild;
        }

        public override void Drop(Control target, object data, Point clientPoint, InsertType insertType, DragDropActions action)
        {
            var tree = (TreeList)target;
            var at = tree.GetNodeAt(clientPoint) as TreeListNode;
            if (at == null || action != DragDropActions.Move)
            {
                return;
            }
            foreach (TreeListNode node in (IEnumerable<TreeListNode>)data)
            {
                if (node == at)
                {
                    continue;
                }
                if (insertType == InsertType.AsChild)
                {
                    tree.MoveNode(node, at, true, int.MaxValue);
                }
                else
                {
                    node.Remove();
                    int index = tree.GetNodeIndex(at) + (insertType == InsertType.After ? 1 : 0);
                    tree.MoveNode(node, at.ParentNode, true, index);
                }
            }
        }
    }
}
