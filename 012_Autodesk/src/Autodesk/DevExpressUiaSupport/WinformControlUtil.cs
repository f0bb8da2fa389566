/*
 * Finds a screen point to click on a DevExpress TreeList: a row's indicator, a column header or a
 * cell. Each case scrolls the target into view, recalculates the layout, reads the element's
 * bounds and converts the client point to screen coordinates. Any lookup that fails throws
 * ArgumentException.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace Autodesk.DevExpressUiaSupport;

public static class WinformControlUtil
{
	public static bool IsXtraTreeList(Control control)
	{
		return control is TreeList;
	}

	public static Point GetTreeListNodeClickablePosition(this Control control, int idxRow, int idxColumn)
	{
		if (control is TreeList treeList)
		{
			int x = 0;
			int y = 0;
			// With both indexes at -1, nothing is scrolled and the control's client origin is
			// returned in screen terms.
			if (idxColumn != -1 || idxRow != -1)
			{
				if (idxColumn == -1)
				{
					// idxRow is a node id for FindNodeByID, not a visible row position.
					DevExpress.XtraTreeList.Nodes.TreeListNode treeListNode = treeList.FindNodeByID(idxRow);
					if (treeListNode == null)
					{
						throw new ArgumentException("wrong arguements");
					}
					treeList.MakeNodeVisible(treeListNode);
					// Recalculated after scrolling so that RowsInfo holds the node's current
					// bounds.
					treeList.ViewInfo.CalcViewInfo();
					DevExpress.XtraTreeList.ViewInfo.RowInfo rowInfo = treeList.ViewInfo.RowsInfo[treeListNode];
					if (rowInfo == null)
					{
						throw new ArgumentException("wrong arguements");
					}
					// A row at X 0, Y 60 with height 20 and indicator width 14 gives (7, 70).
					x = rowInfo.Bounds.X + treeList.ViewInfo.ViewRects.IndicatorWidth / 2;
					y = rowInfo.Bounds.Y + rowInfo.Bounds.Height / 2;
				}
				else if (idxRow == -1)
				{
					TreeListColumn column = null;
					foreach (TreeListColumn item in treeList.Columns)
					{
						// Columns are matched on AbsoluteIndex, not on their visible position.
						if (item.AbsoluteIndex == idxColumn)
						{
							column = item;
							break;
						}
					}
					if (column == null)
					{
						throw new ArgumentException("wrong arguements");
					}
					treeList.MakeColumnVisible(column);
					treeList.ViewInfo.CalcViewInfo();
					DevExpress.XtraTreeList.ViewInfo.ColumnInfo columnInfo = treeList.ViewInfo.ColumnsInfo[column];
					if (columnInfo == null)
					{
						throw new ArgumentException("wrong arguements");
					}
					x = columnInfo.Bounds.X + columnInfo.Bounds.Width / 2;
					// The header's vertical middle comes from the column panel height, not from
					// the column bounds.
					y = columnInfo.Bounds.Y + treeList.ViewInfo.ColumnPanelHeight / 2;
				}
				else
				{
					DevExpress.XtraTreeList.Nodes.TreeListNode treeListNode = treeList.FindNodeByID(idxRow);
					if (treeListNode == null)
					{
						throw new ArgumentException("wrong arguements");
					}
					treeList.MakeNodeVisible(treeListNode);
					TreeListColumn column2 = null;
					foreach (TreeListColumn item2 in treeList.Columns)
					{
						if (item2.AbsoluteIndex == idxColumn)
						{
							column2 = item2;
							break;
						}
					}
					if (column2 == null)
					{
						throw new ArgumentException("wrong arguements");
					}
					treeList.MakeColumnVisible(column2);
					treeList.ViewInfo.CalcViewInfo();
					DevExpress.XtraTreeList.ViewInfo.RowInfo rowInfo2 = treeList.ViewInfo.RowsInfo[treeListNode];
					if (rowInfo2 == null)
					{
						throw new ArgumentException("wrong arguements");
					}
					DevExpress.XtraTreeList.ViewInfo.CellInfo cellInfo = rowInfo2[column2];
					if (cellInfo == null)
					{
						throw new ArgumentException("wrong arguements");
					}
					// A cell 100 wide puts x 10 pixels in; a cell 12 wide puts it 6 in.
					int num = Math.Min(10, cellInfo.Bounds.Width / 2);
					x = cellInfo.Bounds.X + num;
					y = cellInfo.Bounds.Y + cellInfo.Bounds.Height / 2;
				}
			}
			return treeList.PointToScreen(new Point(x, y));
		}
		// Controls that are not a TreeList get (-1, -1), which is not converted to screen
		// coordinates.
		return new Point(-1, -1);
	}
}
