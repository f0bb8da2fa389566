/*
 * Hit-tests a point against a tree list row, with the row's left edge widened by the select-image
 * width.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.iLogic.CommonUI.UI;

public static class ExtendTreeListNode
{
    public static bool LocationIsWithinNodeBounds(this TreeListNode node, Point pt, TreeList treeView)
    {
        var row = treeView.ViewInfo.RowsInfo[node];
        if (row == null) return false;

        Rectangle rowBounds = row.Bounds;
        int left = rowBounds.Left;

        if (treeView.SelectImageList != null)
        {
            int imgWidth = ((ImageList)treeView.SelectImageList).ImageSize.Width;
            left -= imgWidth;
        }

        // Example: a row Left of 10 with 16-pixel images gives -6, which is clamped to 0. A node
        // with no row info returns false.
        if (left < 0)
            left = 0;

        Rectangle newBounds = new Rectangle(left,
            rowBounds.Top,
            rowBounds.Right - left,
            rowBounds.Height);

        return newBounds.Contains(pt);
    }
}
