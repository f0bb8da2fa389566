/*
 * Extends a tree list control with spreadsheet-style block selection and editing. A Block records
 * a column range and a set of selected node ids; the mouse and keyboard handlers reshape it, and
 * ChangeFocusedCell pushes its anchor into the control's own focused node and column. Copy, paste,
 * clear, capitalize, find and replace, overrides, renumbering and row drag all turn the selected
 * ids into sorted visible row indexes and walk the Left..Right columns. Each node reaches the
 * owning form's bomMessageHandler as an ItemToPath path, and edits go through cellValueChanged
 * before the form's AfterCellValueChanged is told once. A Flags bit set carries state between
 * event handlers, and the find and replace dialog is static, so all instances share it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraTreeList.Localization;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using Autodesk.LorsaLio;
using DevExpress.Utils.Drawing;

namespace DallaNo
{
    public class TreeListBlockSelector : GBTreeList
    {
        /// <summary>
        /// Bit values combined into m_flags through SetFlag, UnsetFlag and IsFlagOn. Several are
        /// set in one event handler and read or cleared in another, so the order in which the
        /// control raises its events matters to them.
        /// </summary>
        public enum Flags
        {
            /// <summary>
            /// Set when a column header is pressed, so mouse moves don't extend the block and mouse
            /// up keeps the capture; cleared on the next mouse down.
            /// </summary>
            columnDrag = 1 << 0,
            /// <summary>
            /// Set when a row indicator is pressed without modifiers; beforeDragNode only allows a
            /// node drag while it is on, and dragDrop clears it.
            /// </summary>
            rowDrag = 1 << 1,
            columnEdgeDrag = 1 << 2,
            /// <summary>
            /// Set by the hiddenEditor handler; it lets beforeFocusNode accept a focus change and
            /// makes CheckFocusedCellInBlock move the block to the control's focused cell.
            /// </summary>
            hiddenEditor = 1 << 3,
            inShowTreeListMenu = 1 << 4,
            /// <summary>
            /// On only while ChangeFocusedCell runs, so NodeWithFocus reads the block anchor and
            /// beforeFocusNode lets the control's focus move.
            /// </summary>
            inChangeCellFocus = 1 << 5,
            /// <summary>
            /// Set on Ctrl+click, so the drag extension in OnGridMouseMove and the double-click
            /// editor are both suppressed until mouse up clears it.
            /// </summary>
            ctrlDrag = 1 << 6,
            selectionFromFocusedColumn = 1 << 7,
            /// <summary>
            /// Defers BuildSelection from mouse down and mouse move to OnGridMouseUp, so the
            /// handler is told the selection once per gesture.
            /// </summary>
            buildSelectionOnMouseUp = 1 << 8,
            /// <summary>
            /// Marks a pending sort change; treeList_LayoutUpdated consumes it and runs
            /// BestFitColumns after the re-sort has laid out.
            /// </summary>
            columnSortOrderChanged = 1 << 9,
            needBOMViewRefreshOnActivate = 1 << 10,
        };

        /// <summary>
        /// A (visible row index, visible column index) pair used as a key in Hashtable and
        /// SortedList. Equals and GetHashCode give value identity, and CompareTo gives row-major
        /// order, so a SortedList of cells enumerates top to bottom, then left to right.
        /// </summary>
        public class GridCell : IComparable
        {
            /// <summary>
            /// -1 means unset. A block built from a default cell resolves no node for row -1, so it
            /// selects no rows.
            /// </summary>
            private int m_row = -1;
            private int m_column = -1;

            public GridCell() { }

            /// <summary>
            /// Copy constructor. PasteCells uses it so that shifting the destination's row and
            /// column does not alter the Hashtable key it came from.
            /// </summary>
            public GridCell(GridCell source) 
            { 
                m_row = source.Row; 
                m_column = source.Column; 
            }

            public GridCell(int row, int column)
            {
                m_row = row;
                m_column = column;
            }

            public int Row 
            { 
                get 
                {
                    return m_row; 
                }
                set 
                {
                    m_row = value; 
                }
            }

            public int Column 
            { 
                get 
                { 
                    return m_column; 
                }
                set 
                { 
                    m_column = value; 
                }
            }

            public override string ToString()
            {
                return string.Format("({0},{1})", Row, Column);
            }

            /// <summary>
            /// Value equality on row and column. This is what lets sourceCells[new GridCell(0, 0)]
            /// and editItems.Remove find entries made with other instances.
            /// </summary>
            public override bool Equals(object obj)
            {
                GridCell gc = obj as GridCell;
                if (obj == null)
                    return false;

                return ((Row == gc.Row) && (Column == gc.Column));                
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // The row goes into the high 16 bits and the column is added. For example, (2,
                    // 3) gives 2 * 65536 + 3 = 131075. unchecked lets large rows wrap instead of
                    // throwing in a checked build.
                    return (m_row << 16) + m_column;
                }
            }

            #region IComparable Members

            /// <summary>
            /// Orders rows first, then columns, so (1, 5) sorts before (2, 0). Any argument that is
            /// not a GridCell makes this cell compare as greater.
            /// </summary>
            public int CompareTo(object obj)
            {
                if (obj is GridCell)
                {
                    GridCell gc = (GridCell)obj;
                    int ret = m_row.CompareTo(gc.m_row);
                    if (ret != 0)
                        return ret;

                    return m_column.CompareTo(gc.m_column);
                }

                return 1;
            }

            #endregion
        }

        /// <summary>
        /// A selection made of a column range and a set of node ids that need not be adjacent rows.
        /// The columns may be stored in either order; Left and Right normalize them. m_focusedRowID
        /// is the anchor row. Rows are resolved to visible indexes only when needed, so the set
        /// survives sorting, and nodes that are collapsed or filtered out simply drop out of the
        /// results.
        /// </summary>
        public class Block
        {
            /// <summary>
            /// Builds a single-cell block. If the row resolves to no node, as for row -1, the block
            /// holds no rows and the anchor id stays -1.
            /// </summary>
            public Block(TreeListBlockSelector treeList, GridCell cellStart)
            {
                m_treeList = treeList;
                m_cellStartCol = cellStart.Column;
                m_cellEndCol = cellStart.Column;
                TreeListNode node = m_treeList.GetNodeByVisibleIndex(cellStart.Row);
                if (node != null)
                {
                    m_nodeIDs.Add(node.Id);
                    m_focusedRowID = node.Id;
                }
            }

            /// <summary>
            /// Builds a full-width row block spanning visible columns 0 through Count - 1, with the
            /// node as both the only row and the anchor.
            /// </summary>
            public Block(TreeListBlockSelector treeList, TreeListNode node)
            {
                m_treeList = treeList;
                m_cellStartCol = 0;
                m_cellEndCol = ((TreeList)treeList).VisibleColumns.Count - 1;
                if (node != null)
                {
                    m_nodeIDs.Add(node.Id);
                    m_focusedRowID = node.Id;
                }
            }

            /// <summary>
            /// Copies the block. The id list is a new ArrayList, so rows added to or removed from
            /// the copy leave the source block unchanged.
            /// </summary>
            public Block(Block block)
            {
                m_treeList = block.m_treeList;
                m_cellStartCol = block.m_cellStartCol;
                m_focusedRowID = block.m_focusedRowID;
                m_cellEndCol = block.m_cellEndCol;
                m_nodeIDs = new ArrayList(block.m_nodeIDs);
            }

            public int[] NodeIDs
            {
                get
                {
                    // Returns a fresh array in insertion order, not visible order, and including
                    // ids whose nodes are no longer visible.
                    return (int[])m_nodeIDs.ToArray(typeof(int));
                }
            }

            public void ClearNodeIDs()
            {
                m_nodeIDs.Clear();
            }

            /// <summary>
            /// Moves the anchor to a visible row. With -1 it scans the saved ids in insertion order
            /// and takes the first one that is still visible. The return value tells whether a
            /// visible row was found; the anchor id changes only when the row resolves to a node.
            /// </summary>
            public bool SetFocusedNode(int row)
            {
                if (row == -1)
                {
                    // find first node that is not null from saved list
                    for (int i = 0; i < m_nodeIDs.Count; i++)
                    {
                        TreeListNode node = m_treeList.FindNodeByID((int)m_nodeIDs[i]);
                        row = m_treeList.GetVisibleIndexByNode(node);
                        if (row != -1)
                            break;
                    }
                }

                TreeListNode theNode = m_treeList.GetNodeByVisibleIndex(row);
                if (theNode != null)
                {
                    m_focusedRowID = theNode.Id;
                }

                return row != -1;
            }

            /// <summary>
            /// Either argument of -1 leaves that side unchanged. The method returns true only if a
            /// stored value really changed, which SingleRow uses to choose between toggling a row
            /// off and keeping it.
            /// </summary>
            public bool SetColumns(int colStart, int colEnd)
            {
                bool bChanged = false;

                if (colStart != -1 && m_cellStartCol != colStart)
                {
                    m_cellStartCol = colStart;
                    bChanged = true;
                }

                if (colEnd != -1 && m_cellEndCol != colEnd)
                {
                    m_cellEndCol = colEnd;
                    bChanged = true;
                }

                return bChanged;
            }

            public GridCell CellStart
            {
                // Recomputes the anchor's visible row on every read, so it follows the node
                // through sorting. The row is -1 when the anchor node is not found as a visible
                // row.
                get
                {
                    TreeListNode focusedNode = m_treeList.FindNodeByID(m_focusedRowID);
                    return new GridCell(m_treeList.GetVisibleIndexByNode(focusedNode), m_cellStartCol);
                }

                // Resets the row set to just the given row, discarding every other selected id.
                // The end column is left as it was, so callers set CellEnd right after this.
                set
                {
                    m_cellStartCol = value.Column;

                    m_nodeIDs.Clear();
                    TreeListNode node = m_treeList.GetNodeByVisibleIndex(value.Row);
                    if (node != null)
                    {
                        m_nodeIDs.Add(node.Id);
                        m_focusedRowID = node.Id;
                    }
                }
            }

            public GridCell CellEnd
            {
                // Reports the edge of the anchor's run that lies farther from the anchor. For
                // example, with run 3..7 and anchor 4, 4-3=1 is less than 7-4=3, so the result is
                // row 7. With anchor 6, 3 is not less than 1, so the result is row 3. On a tie,
                // the top row is returned.
                get
                {
                    TreeListNode focusedNode = m_treeList.FindNodeByID(m_focusedRowID);
                    int currentRowIdx = m_treeList.GetVisibleIndexByNode(focusedNode);
                    int startRowIdx = currentRowIdx;
                    int endRowIdx;
                    int startRowIdxTop;
                    SingleBlockEndIdx(out startRowIdxTop, out endRowIdx);

                    if ((currentRowIdx - startRowIdxTop) < (endRowIdx - currentRowIdx))
                        startRowIdx = endRowIdx;
                    else
                        startRowIdx = startRowIdxTop;

                    return new GridCell(startRowIdx, m_cellEndCol);
                }

                set
                {
                    // Keeps the selected rows outside the anchor's run and replaces that run with
                    // every row between the anchor and value.Row.
                    m_cellEndCol = value.Column;
                    ReinitNodesFromSingleBlock(value.Row);
                }
            }
            /// <summary>
            /// Toggles a row, as for Ctrl+click. An already selected node is removed unless the
            /// column change made bChanged true, in which case it stays. A new node is added, and
            /// the anchor moves to it only when a column argument was given, so (-1, -1) adds or
            /// removes a row without moving focus.
            /// </summary>
            public void SingleRow(TreeListNode node, int colStart, int colEnd)
            {
                if (node == null)
                    return;

                bool bColumnChange = SetColumns(colStart, colEnd);

                bool bExist = m_nodeIDs.Contains(node.Id);
                if (bExist && !bColumnChange)
                {
                    m_nodeIDs.Remove(node.Id);
                    return;
                }

                if (!bExist)
                {
                    m_nodeIDs.Add(node.Id);
                    if (colStart != -1 || colEnd != -1)
                        m_focusedRowID = node.Id;
                }
            }

            /// <summary>
            /// Min and Max normalize the columns, because dragging leftward leaves the start column
            /// to the right of the end column.
            /// </summary>
            public int Left { get { return Math.Min(m_cellStartCol, m_cellEndCol); } }
            public int Right { get { return Math.Max(m_cellStartCol, m_cellEndCol); } }
            /// <summary>
            /// Returns 0 when no selected row is visible, so an empty selection can't be told apart
            /// from row 0 here.
            /// </summary>
            public int TopRow
            {
                get
                {
                    int[] nodes = SelectionToSortedVisibleIndexes();
                    if (nodes.Length == 0)
                        return 0;
                        
                    return nodes[0];
                }
            }
            public int BottomRow
            {
                get
                {
                    int[] nodes = SelectionToSortedVisibleIndexes();
                    if (nodes.Length == 0)
                        return 0;

                    return nodes[nodes.Length - 1];
                }
            }

            /// <summary>
            /// True when the column lies between the stored columns, in either order, and the row's
            /// node id is in the set.
            /// </summary>
            public bool Contains(GridCell cell)
            {
                return Between(m_cellStartCol, m_cellEndCol, cell.Column)
                    && BetweenNodes(cell.Row);
            }

            private static bool Between(int beginValue, int endValue, int testValue)
            {
                if (beginValue > endValue)
                {
                    int temp = beginValue;
                    beginValue = endValue;
                    endValue = temp;
                }

                return beginValue <= testValue && testValue <= endValue;
            }

            /// <summary>
            /// An index outside the visible range resolves to no node and gives false. The painter
            /// relies on this when it tests row - 1 and row + 1 at the grid edges.
            /// </summary>
            public bool BetweenNodes(int visibleRowIdx)
            {
                if (m_treeList == null)
                    return false;

                TreeListNode node = m_treeList.GetNodeByVisibleIndex(visibleRowIdx);
                if (node == null)
                    return false;

                return m_nodeIDs.Contains(node.Id);
            }

            /// <summary>
            /// The conversion almost every operation uses. Each id is looked up, hidden nodes are
            /// dropped, and the visible indexes are sorted ascending, so callers iterate rows top
            /// to bottom even when the ids were added in another order.
            /// </summary>
            public int[] SelectionToSortedVisibleIndexes()
            {
                ArrayList visibleWantedNodes = new ArrayList(m_nodeIDs.Count);

                for (int i = 0; i < m_nodeIDs.Count; i++)
                {
                    TreeListNode node = m_treeList.FindNodeByID((int)m_nodeIDs[i]);
                    int idx = m_treeList.GetVisibleIndexByNode(node);
                    // Without this filter, rows selected before an expand-all or a filter change
                    // would come back as -1 and be processed as gaps.
                    if (idx >= 0) // to avoid empty cells after expand all or filter
                        visibleWantedNodes.Add(idx);
                }

                visibleWantedNodes.Sort();

                return (int[])visibleWantedNodes.ToArray(typeof(int));
            }

            /// <summary>
            /// The rows are contiguous when their span equals the count minus one. For example,
            /// [4,5,6] gives 6-4 = 2 = 3-1, so true; [4,6] gives 2 and 1, so false. An empty
            /// selection counts as a single block.
            /// </summary>
            public bool IsSingleBlock()
            {
                int[] visibleWantedNodes = SelectionToSortedVisibleIndexes();
                if (visibleWantedNodes.Length == 0)
                    return true;

                int lastIdx = visibleWantedNodes[0];
                return ((visibleWantedNodes[visibleWantedNodes.Length - 1] - lastIdx) == (visibleWantedNodes.Length - 1));
            }

            public int SelectedNodesCount()
            {
                return SelectionToSortedVisibleIndexes().Length;
            }

            /// <summary>
            /// Replaces the anchor's contiguous run with the rows from the anchor to cellEndRow
            /// inclusive, in either direction. For example, anchor 5 and end 2 add rows 2, 3, 4 and
            /// 5. Rows selected elsewhere by Ctrl+click stay in the set.
            /// </summary>
            private void ReinitNodesFromSingleBlock(int cellEndRow)
            {
                if (m_treeList == null)
                    return;

                ClearSingleBlockNodeIDs();

                TreeListNode focusedNode = m_treeList.FindNodeByID(m_focusedRowID);
                int currentRowIdx = m_treeList.GetVisibleIndexByNode(focusedNode);

                int rowIdxTop = Math.Min(currentRowIdx, cellEndRow);
                int rowIdxBottom = Math.Max(currentRowIdx, cellEndRow);

                for (int cIdx = rowIdxTop; cIdx <= rowIdxBottom; cIdx++)
                {
                    TreeListNode node = m_treeList.GetNodeByVisibleIndex(cIdx);
                    if (node != null)
                        m_nodeIDs.Add(node.Id);
                }
            }

            /// <summary>
            /// Removes every id whose visible row falls inside the anchor's run. The index advances
            /// only when an id is kept, because RemoveAt shifts the later entries down one place.
            /// </summary>
            private void ClearSingleBlockNodeIDs()
            {
                TreeListNode focusedNode = m_treeList.FindNodeByID(m_focusedRowID);

                int startRowIdx;
                int endRowIdx;
                SingleBlockEndIdx(out startRowIdx, out endRowIdx);

                int i = 0;
                while (i < m_nodeIDs.Count)
                {
                    focusedNode = m_treeList.FindNodeByID((int)m_nodeIDs[i]);
                    int rowIdx = m_treeList.GetVisibleIndexByNode(focusedNode);
                    if (startRowIdx <= rowIdx && rowIdx <= endRowIdx)
                        m_nodeIDs.RemoveAt(i);
                    else
                        i++;
                }
            }

            /// <summary>
            /// Finds the contiguous run that contains the anchor in the sorted visible rows. A gap
            /// at or above the anchor moves the top to the row after the gap; the first gap below
            /// the anchor fixes the bottom. For example, rows [1,2,5,6,7,10] with anchor 6 give top
            /// 5 and bottom 7. With one row or none, both ends are the anchor row.
            /// </summary>
            private void SingleBlockEndIdx(out int rowIdxTop, out int rowIdxBottom)
            {
                TreeListNode focusedNode = m_treeList.FindNodeByID(m_focusedRowID);
                int currentRowIdx = m_treeList.GetVisibleIndexByNode(focusedNode);
                rowIdxTop = currentRowIdx;
                rowIdxBottom = currentRowIdx;

                int[] nodes = SelectionToSortedVisibleIndexes();
                if (nodes.Length > 1)
                {
                    rowIdxTop = nodes[0];
                    rowIdxBottom = nodes[nodes.Length - 1];

                    for (int i = 1; i < nodes.Length; i++)
                    {
                        if (nodes[i] <= currentRowIdx)
                        {
                            if ((nodes[i] - nodes[i - 1]) > 1)
                                rowIdxTop = nodes[i];
                        }
                        else
                        {
                            if ((nodes[i] - nodes[i - 1]) > 1)
                            {
                                rowIdxBottom = nodes[i - 1];
                                break;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Back reference used for every node lookup; all the index conversions in Block go
            /// through this tree list.
            /// </summary>
            private TreeListBlockSelector m_treeList;
            /// <summary>
            /// Node id of the anchor row; -1 until a node is found.
            /// </summary>
            private int m_focusedRowID = -1; // This is a node id
            private int m_cellStartCol = -1;
            private int m_cellEndCol = -1;
            /// <summary>
            /// Boxed int node ids, in the order they were added. Ids stay valid when rows are
            /// re-sorted; visible indexes would not.
            /// </summary>
            private ArrayList m_nodeIDs = new ArrayList(1); // these are node ids
        }


        /// <summary>
        /// A node iterator operation that finds the nodes whose ItemToPath equals one of the given
        /// paths. Each matched path is removed from the caller's list, so a path matches at most
        /// one node, and iteration stops once the list is empty. Children are visited only under
        /// nodes whose path is a prefix of a wanted path. Result holds the matched node ids.
        /// </summary>
        public class TreeListNodePathsOperation : TreeListOperation
        {
            public TreeListNodePathsOperation(TreeListBlockSelector treeList, ArrayList visiblePaths)
            {
                m_treeList = treeList;
                m_visiblePaths = visiblePaths;
                m_nodeIDs = new ArrayList(m_visiblePaths.Count);
            }

            public override void Execute(TreeListNode node)
            {
                // Compares the node's path with each wanted path of the same length, element by
                // element. The first match records the id and removes that path.
                int[] aPath = m_treeList.ItemToPath(node);

                for (int i = 0; i < m_visiblePaths.Count; i++)
                {
                    int[] vpath = (int[])m_visiblePaths[i];
                    if (aPath.Length == vpath.Length)
                    {
                        bool bEqual = true;
                        for (int j = 0; j < aPath.Length; j++)
                        {
                            if (aPath[j] != vpath[j])
                            {
                                bEqual = false;
                                break;
                            }
                        }

                        if (bEqual)
                        {
                            m_nodeIDs.Add(node.Id);
                            m_visiblePaths.RemoveAt(i);
                            break;
                        }
                    }
                }
            }

            public override bool CanContinueIteration(TreeListNode node)
            {
                // Stops the walk as soon as every wanted path has been matched.
                return m_visiblePaths.Count > 0;
            }

            /// <summary>
            /// Descends only when the node's path is a strict prefix of some wanted path. For
            /// example, a node at [2] is opened for the wanted path [2,0,3], but a node at [1] is
            /// not, which prunes unrelated subtrees.
            /// </summary>
            public override bool NeedsVisitChildren(TreeListNode node)
            {
                int[] aPath = m_treeList.ItemToPath(node);

                for (int i = 0; i < m_visiblePaths.Count; i++)
                {
                    int[] vpath = (int[])m_visiblePaths[i];
                    if (aPath.Length < vpath.Length)
                    {
                        bool bEqual = true;
                        for (int j = 0; j < aPath.Length; j++)
                        {
                            if (aPath[j] != vpath[j])
                            {
                                bEqual = false;
                                break;
                            }
                        }

                        if (bEqual)
                            return true;
                    }
                }

                return false;
            }

            public ArrayList Result { get { return m_nodeIDs; } }

            private ArrayList m_nodeIDs;
            private ArrayList m_visiblePaths;
            private TreeListBlockSelector m_treeList;
        }

        /// <summary>
        /// Tab between cells and CRLF between rows is the text layout that BuildClipboardString
        /// writes and PasteCells parses.
        /// </summary>
        private const string CELL_DELIMITER = "\t";
        private const string LINE_DELIMITER = "\r\n";
        /// <summary>
        /// The live selection. A plain click replaces the whole object, while keyboard and shift
        /// operations change it in place.
        /// </summary>
        private Block m_block;
        /// <summary>
        /// Block text captured when a press lands on the drag-copy handle; OnGridMouseUp pastes it
        /// into the extended block and then clears it.
        /// </summary>
        private string m_dcstring = String.Empty;
        /// <summary>
        /// The drag-copy source region. PasteCells skips destinations inside it so the original
        /// cells aren't rewritten, and OnGridMouseMove reads its shape to decide which axis the
        /// drag may extend.
        /// </summary>
        private DragCopySourceBlock m_dcblockSource = null;
        /// <summary>
        /// Where the painter last drew the drag-copy handle; mouse down and mouse move hit-test
        /// against it.
        /// </summary>
        private Rectangle m_rectDragCopyIndicator = new Rectangle();
        public bool AllowEditing { get; set; }
        /// <summary>
        /// Static, so one dialog serves every instance; selectedIndexChanged points it at another
        /// tree list, and disposing any instance closes it.
        /// </summary>
        private static GridSelectorFindAndReplaceDialog m_dlgFindAndReplace = null;
        /// <summary>
        /// Saved when the dialog closes and reused by F3, which searches again without reopening
        /// the dialog.
        /// </summary>
        private string m_lastFindText = "";
        private bool m_bLastMatchCase;
        private int m_schemeIdIndex;
        /// <summary>
        /// When above zero, getSchemeIdIndex reports 0, ItemToPath stops at disabled rows, and
        /// several handlers change their behavior.
        /// </summary>
        private int m_viewInShowModelData;
        /// <summary>
        /// Top visible node index saved by SaveVertScrollPosition; -1 means nothing is saved.
        /// </summary>
        private int m_vertScrollPosition = -1;

        /// <summary>
        /// The nodes for which the material, parameter and unit editors were last loaded;
        /// UpdateCellEditors skips the handler call when the focused node is the same.
        /// </summary>
        TreeListNode m_lastCachedNodeforMaterials = null;        
        TreeListNode m_lastCachedNodeforParameters = null;        
        TreeListNode m_lastCachedNodeforUnits = null;
        private GlobalBOM m_GBOMForm;

        public TreeListBlockSelector(GlobalBOM gbomForm, int schemeIdIndex)
        {
            m_GBOMForm = gbomForm;
            m_schemeIdIndex = schemeIdIndex;
            // Init needs this instance already set up, because the first Block resolves row 0
            // through the tree list.
            Init();
        }

        private void Init()
        {
            // If no node exists at visible row 0 yet, the starting block holds no rows and only
            // columns 0..0.
            m_block = new Block(this, new GridCell(0, 0));
        }

        /// <summary>
        /// Closes the shared static dialog. Because the field is static, disposing any instance
        /// closes it for every tree list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_dlgFindAndReplace != null)
                {
                    m_dlgFindAndReplace.Close();
                    m_dlgFindAndReplace = null;
                }
            }

            base.Dispose(disposing);
        }

        public Block SelectedBlock { get { return m_block; } }

        /// <summary>
        /// Returns 0 when the tree has no visible nodes or no focused node; otherwise it counts
        /// only the selected rows that are currently visible.
        /// </summary>
        public int SelectedNodesCount 
        {
            get
            {
                if ((VisibleNodesCount <= 0) || (NodeWithFocus == null))
                    return 0;

                return SelectedBlock.SelectedNodesCount();
            }
        }

        /// <summary>
        /// Lock state of the Item Order cells, computed by popupRCM: 0 if none of the selected
        /// cells is locked, 1 if all are, 2 if mixed. lockSelectedItems reads it.
        /// </summary>
        int m_itemCellState;

        /// <summary>
        /// Path of the focused node saved before a refresh and consumed by RestoreFocusedNode; null
        /// means nothing is saved.
        /// </summary>
        int[] m_focusedRowPath = null;
        public TreeListNode NodeWithFocus
        {
            // While ChangeFocusedCell runs, the control's FocusedNode may still be the old node,
            // so the getter reads the block anchor instead.
            get { if (IsFlagOn(Flags.inChangeCellFocus)) return GetNodeByVisibleIndex(m_block.CellStart.Row); else return FocusedNode; }
            set
            {
                // SingleRow with (-1, -1) toggles the node in the selection without moving the
                // anchor, and the form is then told the node's state for the current scheme.
                m_block.SingleRow(value, -1, -1);
                m_GBOMForm.setItemState(this, value, getSchemeIdIndex(), 0, 0);
            }
        }

        public int viewInShowModelData
        {
            get { return m_viewInShowModelData; }
            set { m_viewInShowModelData = value; }
        }

        public int getSchemeIdIndex()
        {
            // Model-data view always works on scheme 0, whatever scheme this tree list was created
            // for.
            return viewInShowModelData > 0 ? 0 : m_schemeIdIndex;
        }

        /// <summary>
        /// Bit set of Flags values, cast to uint for the bitwise operations.
        /// </summary>
        private uint m_flags;
        public void SetFlag(Flags flag)
        {
            m_flags |= (uint)flag;
        }

        public void UnsetFlag(Flags flag)
        {
            m_flags &= ~(uint)flag;
        }

        public bool IsFlagOn(Flags flag)
        {
            return ((m_flags & (uint)flag) != 0);
        }

        /// <summary>
        /// Pushes the block anchor into the control's FocusedNode and FocusedColumn. The flag is
        /// set first so beforeFocusNode accepts the change and NodeWithFocus reads the block during
        /// it. The cell editors are refreshed for the new node before focus moves, unless the form
        /// is updating its view. The column is assigned only when it differs from the anchor
        /// column.
        /// </summary>
        public void ChangeFocusedCell()
        {
            SetFlag(Flags.inChangeCellFocus);

            // changing row list scroll may change focus, and focus must follow
            if (GetVisibleIndexByNode(FocusedNode) != m_block.CellStart.Row)
            {
                TreeListNode focusedNode = GetNodeByVisibleIndex(m_block.CellStart.Row);
                if (!m_GBOMForm.InUpdateView)
                    UpdateCellEditors(focusedNode); // need to ensure BOM materials popup is attached
                if (focusedNode != null)
                    FocusedNode = focusedNode;
            }

            int visibleColIdx = FocusedColumn != null ? FocusedColumn.VisibleIndex : -1;
            if (visibleColIdx != m_block.CellStart.Column)
                FocusedColumn = GetColumnByVisibleIndex(m_block.CellStart.Column);

            UnsetFlag(Flags.inChangeCellFocus);
        }

        /// <summary>
        /// Gives a cell's text for copy, find, replace and capitalize. A null row or column, and
        /// the Thumbnail column, give an empty string. Date columns use the displayed text. Default
        /// BOM Structure turns its stored index into the combo description, and a null value gives
        /// an empty string.
        /// </summary>
        private string GetRowCellValue(TreeListNode row, TreeListColumn column)
        {
            if ((row == null) || (column == null))
                return string.Empty;

            if (column.FieldName == "Thumbnail")
                return string.Empty;

            if (column.ColumnType == typeof(System.DateTime))
            {
                string dtStr = row.GetDisplayText(column);
                return dtStr;
            }
            else
            {
                object cellobject = row.GetValue(column);
                if (cellobject == null)
                    return string.Empty;

                if (column.FieldName == "Default BOM Structure")
                    return BomStructureIdxToString(cellobject.ToString());
                else
                    return cellobject.ToString();
            }
        }

        /// <summary>
        /// Asks the handler for the focused cell's formula and returns the handler's status.
        /// Callers treat 1 as a formula being present. The column Tag must hold an integer string,
        /// because Convert.ToInt32 parses it for every call.
        /// </summary>
        public int FormulaFromFocusedCell(out string outStr)
        {
            TreeListColumn column = FocusedColumn;
            TreeListNode row = NodeWithFocus;
            if ((row == null) || (column == null))
            {
                outStr = string.Empty;
                return 0;
            }

            int[] aPath = ItemToPath(row);
            return m_GBOMForm.bomMessageHandler.Formula(getSchemeIdIndex(), aPath, column.FieldName, Convert.ToInt32(column.Tag.ToString()), out outStr);
        }


        public void CopyToClipboard()
        {
            // copy is false, so the data is not kept on the clipboard after the process exits; the
            // call retries 10 times, 100 ms apart, if the clipboard is busy.
            Clipboard.SetDataObject(BuildClipboardString(), false, 10, 100);
        }

        /// <summary>
        /// Serializes the block row by row in ascending visible order over the Left..Right columns.
        /// A cell contributes its formula text when the handler returns status 1, and otherwise its
        /// value text. For example, 2 rows by 3 columns give "a\tb\tc\r\nd\te\tf", with no trailing
        /// delimiter.
        /// </summary>
        private string BuildClipboardString()
        {
            // copy block from here
            int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();

            // The capacity is only an estimate; for a single column it is 0, and the StringBuilder
            // grows as needed.
            StringBuilder sb = new StringBuilder(visibleWantedNodes.Length * (SelectedBlock.Right - SelectedBlock.Left) * 5);
            for (int vi = 0; vi < visibleWantedNodes.Length; vi++)
            {
                TreeListNode row = GetNodeByVisibleIndex(visibleWantedNodes[vi]);
                for (int ci = SelectedBlock.Left; ci <= SelectedBlock.Right; ci++)
                {
                    TreeListColumn column = GetColumnByVisibleIndex(ci);
                    string outStr;
                    int[] aPath = ItemToPath(row);
                    int rtnStatus = m_GBOMForm.bomMessageHandler.Formula(getSchemeIdIndex(), aPath, column.FieldName, Convert.ToInt32(column.Tag.ToString()), out outStr);
                    outStr = rtnStatus == 1 ? outStr : GetRowCellValue(row, column);
                    sb.Append(outStr);
                    if (ci < SelectedBlock.Right)
                        sb.Append(CELL_DELIMITER);
                }

                if (vi < visibleWantedNodes.Length - 1)
                    sb.Append(LINE_DELIMITER);
            }

            return sb.ToString();
        }


        /// <summary>
        /// Reads only the plain-text clipboard format and returns without change when none is
        /// present.
        /// </summary>
        public void PasteCells()
        {
            IDataObject data = Clipboard.GetDataObject();
            String sourceData = data.GetData(DataFormats.StringFormat) as String;

            if (sourceData == null)
                return;

            PasteCells(sourceData, false);
        }

        /// <summary>
        /// Sets each writable cell in the block to its editor's default value, skipping cells whose
        /// default is null. The form is notified once at the end, and only if something was
        /// written.
        /// </summary>
        private void ClearCells()
        {
            int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();
            int theSchemeId = getSchemeIdIndex();

            bool bCellChanged = false;
            bool bIgnoreReadOnly = false;
            for (int ri = 0; ri < visibleWantedNodes.Length; ri++)
            {
                for (int ci = SelectedBlock.Left; ci <= SelectedBlock.Right; ci++)
                {
                    GridCell cell = new GridCell(visibleWantedNodes[ri], ci);
                    TreeListColumn col = GetColumnByVisibleIndex(cell.Column);
                    TreeListNode node = GetNodeByVisibleIndex(cell.Row);

                    int[] aPath = ItemToPath(node);
                    // The handler's read-only check is called for each cell until it first returns
                    // 1.
                    if (!bIgnoreReadOnly && m_GBOMForm.bomMessageHandler.CheckReadOnlyProp(theSchemeId, aPath, col.FieldName) == 1)
                        bIgnoreReadOnly = true;

                    if (CellIsNotReadOnly(cell))
                    {
                        object newObj = DefaultValue(col, node);
                        if (newObj != null)
                        {
                            cellValueChanged(node, col, newObj);
                            bCellChanged = true;
                        }
                    }
                }
            }

            if (bCellChanged)
                m_GBOMForm.AfterCellValueChanged(this);
        }

        /// <summary>
        /// Parses tab/CRLF text into a grid keyed by (line, column) and matches it to the block by
        /// shape. An exact size match maps cell for cell. A single value fills every cell. A single
        /// row whose width equals the block's is repeated on every row, and a single column whose
        /// height equals the row count is spread across the columns. A lone selected cell grows to
        /// fit the data. Any other shape prompts an error unless bReplaceAll is set.
        /// </summary>
        private void PasteCells(String sourceData, bool bReplaceAll)
        {
            // Removes one trailing CRLF; without this, Split would produce an empty last line and
            // rows would be one too many.
            if (sourceData.EndsWith(LINE_DELIMITER))
                sourceData = sourceData.Remove(sourceData.Length - 2);

            // Turns CRLF into CR before splitting, so a lone CR also ends a row.
            sourceData = sourceData.Replace(LINE_DELIMITER, "\r");
            Hashtable sourceCells = new Hashtable();
            string[] lines = sourceData.Split("\r".ToCharArray());
            int rows = lines.Length;
            int cols = 0;

            for (int i = 0; i < rows; ++i)
            {
                string[] cells = lines[i].Split(CELL_DELIMITER.ToCharArray());
                // cols is the widest line. Shorter lines leave missing keys; for example, "a\tb"
                // and "c" give 2 rows and 2 columns but no (1,1) entry.
                cols = Math.Max(cols, cells.Length);
                for (int j = 0; j < cells.Length; ++j)
                {
                    sourceCells.Add(new GridCell(i, j), cells[j]);
                }
            }

            // now to paste
            int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();
            int rowCount = visibleWantedNodes.Length;
            // Counts the columns inclusively; for example, Left 2 and Right 4 give 3.
            int colCount = SelectedBlock.Right - SelectedBlock.Left + 1;

            // Keyed by GridCell so edits apply in row-major order. Add throws on a duplicate key,
            // and each branch below produces each destination once.
            SortedList editItems = new SortedList(rowCount * colCount);
            // Source offsets are shifted: the column by Left, and the row through the list of
            // selected visible rows. For example, with selected rows [3,7] and Left 2, source
            // (1,0) lands on (7,2).
            if (rowCount == rows && colCount == cols)
            {
                IDictionaryEnumerator iter = sourceCells.GetEnumerator();
                while (iter.MoveNext())
                {
                    GridCell dest = new GridCell((GridCell)(iter.Key));
                    dest.Column += SelectedBlock.Left;
                    dest.Row = visibleWantedNodes[dest.Row];
                    // Cells of the drag-copy source are skipped so a drag only writes the newly
                    // covered cells.
                    if (m_dcblockSource != null && m_dcblockSource.Contains(dest))
                        continue;

                    editItems.Add(dest, iter.Value);
                }
            }
            else if (rows == 1 && cols == 1)
            {
                object val = sourceCells[new GridCell(0, 0)];
                for (int ri = 0; ri < visibleWantedNodes.Length; ri++)
                {
                    for (int ci = SelectedBlock.Left; ci <= SelectedBlock.Right; ci++)
                    {
                        GridCell dest = new GridCell(visibleWantedNodes[ri], ci);
                        if (m_dcblockSource != null && m_dcblockSource.Contains(dest))
                            continue;

                        editItems.Add(dest, val);
                    }
                }
            }
            else if (rows == 1 && cols == colCount)
            {
                for (int ri = 0; ri < visibleWantedNodes.Length; ri++)
                {
                    for (int ci = SelectedBlock.Left; ci <= SelectedBlock.Right; ci++)
                    {
                        object val = sourceCells[new GridCell(0, ci - SelectedBlock.Left)];
                        GridCell dest = new GridCell(visibleWantedNodes[ri], ci);
                        if (m_dcblockSource != null && m_dcblockSource.Contains(dest))
                            continue;

                        editItems.Add(dest, val);
                    }
                }
            }
            else if (cols == 1 && rows == rowCount)
            {
                for (int ri = 0; ri < visibleWantedNodes.Length; ri++)
                {
                    for (int ci = SelectedBlock.Left; ci <= SelectedBlock.Right; ci++)
                    {
                        object val = sourceCells[new GridCell(ri, 0)];
                        GridCell dest = new GridCell(visibleWantedNodes[ri], ci);
                        if (m_dcblockSource != null && m_dcblockSource.Contains(dest))
                            continue;

                        editItems.Add(dest, val);
                    }
                }
            }
            else
            {
                // Only a single-cell selection may grow. If the data fits in the visible columns
                // and rows from the selected cell, CellEnd is moved to the start plus the data
                // size minus one, and the recursive call then takes the exact-match branch. For
                // example, start (4,1) and 2x3 data give end (5,3).
                if (rowCount == 1 && colCount == 1)
                {
                    if ((SelectedBlock.Left + cols <= VisibleColumns.Count) && (SelectedBlock.TopRow + rows <= VisibleNodesCount))
                    {
                        GridCell newDestBlockEnd = new GridCell(SelectedBlock.CellStart);
                        newDestBlockEnd.Row = newDestBlockEnd.Row + rows - 1;
                        newDestBlockEnd.Column = newDestBlockEnd.Column + cols - 1;
                        SelectedBlock.CellEnd = newDestBlockEnd;

                        PasteCells(sourceData, bReplaceAll);
                        return;
                    }
                }

                // Replace-all pastes suppress the dimension prompt, so one odd cell doesn't
                // interrupt the whole run.
                if (!bReplaceAll)
                    m_GBOMForm.bomMessageHandler.DoBOMErrorPrompt((int)eBOMErrorPrompt.ePasteCellsDimensionError);
            }

            // Collects the Default BOM Structure and Part Number edits. These are removed from
            // editItems and applied separately, after the others, with BOM refresh requests
            // suspended.
            SortedList invalidBomStructureItems = new SortedList(rowCount * Math.Min(2, colCount));
            if (editItems.Count > 0)
            {
                int theSchemeId = getSchemeIdIndex();
                IDictionaryEnumerator iter = editItems.GetEnumerator();
                while (iter.MoveNext())
                {
                    GridCell cell = (GridCell)(iter.Key);
                    TreeListColumn col = GetColumnByVisibleIndex(cell.Column);
                    TreeListNode node = GetNodeByVisibleIndex(cell.Row);
                    int[] aPath = ItemToPath(node);
                    if (m_GBOMForm.bomMessageHandler.CheckReadOnlyProp(theSchemeId, aPath, col.FieldName) == 1)
                        break;
                }

                // Each Material destination is checked against the path of the node whose material
                // list was last loaded. After the first check returns 1, later Material cells are
                // not checked; Material edits stay in editItems either way.
                bool bHasShownPreventMaterialChangeError = false;
                // Rewinds the same enumerator for a second pass instead of creating a new one.
                iter.Reset();
                while (iter.MoveNext())
                {
                    GridCell cell = (GridCell)(iter.Key);
                    TreeListColumn col = GetColumnByVisibleIndex(cell.Column);
                    if (col.FieldName == "Material" && !bHasShownPreventMaterialChangeError)
                    {
                        int[] aBOMPath = ItemToPath(m_lastCachedNodeforMaterials);

                        TreeListNode node = GetNodeByVisibleIndex(cell.Row);
                        int[] aPath = ItemToPath(node);
                        if (m_GBOMForm.bomMessageHandler.CheckInvalidMaterial(theSchemeId, aPath, iter.Value.ToString(), aBOMPath) == 1)
                            bHasShownPreventMaterialChangeError = true;
                    }
                    else if (col.FieldName == "Default BOM Structure")
                        invalidBomStructureItems.Add(cell, iter.Value);
                    else if (col.FieldName == "Part Number")
                        invalidBomStructureItems.Add(cell, iter.Value);
                }

                // Removes the deferred cells from the first batch, so each destination is written
                // exactly once.
                iter = invalidBomStructureItems.GetEnumerator();
                while (iter.MoveNext())
                    editItems.Remove(iter.Key);
            }

            bool bCellChanged = false;
            // Ordinary cells are written first; the structure and part number cells follow,
            // bracketed by SuspendBOMRequestRefresh true and false.
            bCellChanged |= ChangeMultipleValues(editItems);
            if (invalidBomStructureItems.Count > 0)
            {
                m_GBOMForm.bomMessageHandler.SuspendBOMRequestRefresh(true);

                bCellChanged |= ChangeMultipleValues(invalidBomStructureItems);

                m_GBOMForm.bomMessageHandler.SuspendBOMRequestRefresh(false);
            }

            // Replace-all notifies the form itself after its loop, so single pastes made during it
            // stay silent.
            if (bCellChanged && !bReplaceAll)
                m_GBOMForm.AfterCellValueChanged(this);
        }

        /// <summary>
        /// Writes each writable cell whose text passes StringValid and ORs together the results of
        /// cellValueChanged, which reflect the handler's override result for each write.
        /// </summary>
        private bool ChangeMultipleValues(SortedList values)
        {
            bool bCellChanged = false;
            IDictionaryEnumerator iter = values.GetEnumerator();
            while (iter.MoveNext())
            {
                GridCell cell = (GridCell)(iter.Key);
                if (CellIsNotReadOnly(cell))
                {
                    TreeListColumn col = GetColumnByVisibleIndex(cell.Column);
                    TreeListNode node = GetNodeByVisibleIndex(cell.Row);

                    if (StringValid(col, node, iter.Value.ToString()))
                        bCellChanged |= cellValueChanged(node, col, iter.Value);
                }
            }

            return bCellChanged;
        }

        /// <summary>
        /// Checks text against the editor the column would use. No editor means any text is
        /// accepted. The structure column takes a description name or an in-range index. Material
        /// and appearance match their lists ignoring case. Design state, category and yes/no must
        /// match an item exactly. Dates must parse and convert to file time, and calc cells must
        /// parse as a double.
        /// </summary>
        private bool StringValid(TreeListColumn column, TreeListNode node, String newVal)
        {
            RepositoryItem repItem = ColumnEditor(column, node);
            if (repItem == null)
                return true;

            if (repItem.Name == "bomStructureImageComboBox")
            {
                // A non-empty result means the text matched a combo description, so it is accepted
                // without parsing it as a number.
                if (!string.IsNullOrEmpty(BomStructureStringToIdx(newVal)))
                    return true;

                int bomStructIdx = 0;
                try
                {
                    bomStructIdx = Convert.ToInt32(newVal);
                }
                catch (FormatException e)
                {
                    Console.WriteLine("Convert.ToInt32() caused {0}.", e);
                    return false;
                }

                RepositoryItemImageComboBox imageCombo = repItem as RepositoryItemImageComboBox;
                // The index must fall inside the combo's items; with 4 items, "3" passes and "4"
                // fails.
                if (bomStructIdx < 0 || bomStructIdx >= imageCombo.Items.Count)
                    return false;
            }
            else if (repItem.Name == "bomUnitPopupContainerEdit")
            { return true; }
            else if (repItem.Name == "bomDesignStateEditor")
            {
                RepositoryItemComboBox repItemComboBox = repItem as RepositoryItemComboBox;
                if (!repItemComboBox.Items.Contains(newVal))
                    return false;
            }
            else if (repItem.Name == "bomRevitCategoryEditor")
            {
                RepositoryItemComboBox repItemComboBox = repItem as RepositoryItemComboBox;
                if (!repItemComboBox.Items.Contains(newVal))
                    return false;
            }
            else if (repItem.Name == "bomParamPopupContainerEdit")
            {
                return true;
            }
            else if (repItem.Name == "bomMaterialComboBox")
            {
                RepositoryItemComboBox repItemComboBox = repItem as RepositoryItemComboBox;
                // Both sides are lowercased, so "STEEL" matches a list item "Steel".
                string newValToUpper = newVal.ToLower();
                foreach (string item in repItemComboBox.Items)
                {
                    if (item.ToLower() == newValToUpper)
                        return true;
                }

                return false;
            }
            else if (repItem.Name == "bomAppearanceComboBox")
            {
                RepositoryItemComboBox repItemComboBox = repItem as RepositoryItemComboBox;
                string newValToUpper = newVal.ToLower();
                foreach (string item in repItemComboBox.Items)
                {
                    if (item.ToLower() == newValToUpper)
                        return true;
                }

                return false;
            }
            else if (repItem.Name == "bomDateEditor")
            {
                try
                {
                    // ToFileTime throws ArgumentOutOfRangeException for values before the
                    // file-time epoch, which rejects dates the handler could not store as ticks.
                    DateTime newValDateTime = DateTime.Parse(newVal);
                    newValDateTime = newValDateTime.ToLocalTime();
                    newValDateTime.ToFileTime();
                }
                catch (FormatException e)
                {
                    Console.WriteLine("DateTime.Parse() caused {0}.", e);
                    return false;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    Console.WriteLine("DateTime.ToFileTime() caused {0}.", e);
                    return false;
                }
            }
            else if (repItem.Name == "bomCalcEditor")
            {
                try
                {
                    Convert.ToDouble(newVal);
                }
                catch (FormatException e)
                {
                    Console.WriteLine("Convert.ToDouble() caused {0}.", e);
                    return false;
                }
            }
            else if (repItem.Name == "bomYesNoEditor")
            {
                RepositoryItemComboBox repItemComboBox = repItem as RepositoryItemComboBox;
                if (!repItemComboBox.Items.Contains(newVal))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Turns a stored numeric index into the description of the structure combo item.
        /// Non-numeric text, an index out of range, or a missing item gives an empty string.
        /// </summary>
        private string BomStructureIdxToString(string idx)
        {
            int bomStructIdx = 0;
            try
            {
                bomStructIdx = Convert.ToInt32(idx);
            }
            catch (FormatException e)
            {
                Console.WriteLine("Convert.ToInt32() caused {0}.", e);
                return string.Empty;
            }

            RepositoryItemImageComboBox imageCombo = m_GBOMForm.bomStructureImageComboBox;
            if (bomStructIdx < 0 || bomStructIdx >= imageCombo.Items.Count)
                return string.Empty;

            ImageComboBoxItem item = imageCombo.Items.GetItem(bomStructIdx);
            if (item == null)
                return string.Empty;

            return item.Description;
        }

        /// <summary>
        /// Reverse lookup by exact description; it returns the item's value as text, or an empty
        /// string when no description matches.
        /// </summary>
        private string BomStructureStringToIdx(string name)
        {
            RepositoryItemImageComboBox imageCombo = m_GBOMForm.bomStructureImageComboBox;
            for (int i = 0; i < imageCombo.Items.Count; i++)
            {
                ImageComboBoxItem item = imageCombo.Items[i];
                if (item.Description == name)
                    return ((ComboBoxItem)item).Value.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Uppercases every writable cell in the block except Base Unit and the Total
        /// Quantity-related columns. A cell counts as a formula when the handler returns a formula
        /// text that differs from the displayed value. The first such cell raises a prompt once,
        /// and any answer other than No stops formula cells from being capitalized for the rest of
        /// the run.
        /// </summary>
        public void CapitalizeCells()
        {
            bool bCapitalize = true;
            bool bIssueCapitalizeWarning = false;

            bool bCellChanged = false;
            int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();
            for (int vi = 0; vi < visibleWantedNodes.Length; vi++)
            {
                TreeListNode row = GetNodeByVisibleIndex(visibleWantedNodes[vi]);
                int[] aPath = ItemToPath(row);
                for (int ci = SelectedBlock.Left; ci <= SelectedBlock.Right; ci++)
                {
                    GridCell cell = new GridCell(visibleWantedNodes[vi], ci);
                    if (!CellIsNotReadOnly(cell))
                        continue;

                    TreeListColumn column = GetColumnByVisibleIndex(ci);
                    if (column.FieldName == "Base Unit" || BOMTreeTools.relatedColumnName(column, "Total Quantity"))
                        continue;
                        
                    // The displayed value is what gets uppercased and written back, not the
                    // formula text.
                    string origValueStr = GetRowCellValue(row, column);
                    bool bIsFormula = false;

                    string formulaStr = string.Empty;
                    int rtnStatus = m_GBOMForm.bomMessageHandler.Formula(getSchemeIdIndex(), aPath, column.FieldName, Convert.ToInt32(column.Tag.ToString()), out formulaStr);
                    if (rtnStatus == 1 && formulaStr != origValueStr)
                    {
                        bIsFormula = true;
                        if (!bIssueCapitalizeWarning)
                        {
                            bIssueCapitalizeWarning = true;
                            if (m_GBOMForm.bomMessageHandler.DoBOMErrorPrompt((int)eBOMErrorPrompt.eCapitalizeFormulas) != (int)System.Windows.Forms.DialogResult.No)
                                bCapitalize = false;
                        }
                    }

                    if (!bCapitalize && bIsFormula)
                        continue;

                    string upperCase = origValueStr.ToUpper();
                    // Skips the cell when uppercasing changes nothing or when the result would
                    // fail the editor's validation.
                    if (!(upperCase.CompareTo(origValueStr) != 0 && StringValid(column, row, upperCase)))
                        continue;

                    bCellChanged |= cellValueChanged(row, column, upperCase);
                }
            }

            if (bCellChanged)
                m_GBOMForm.AfterCellValueChanged(this);
        }

        /// <summary>
        /// A single selected cell is cleared directly; any larger block goes through ClearCells.
        /// The form is notified only when the editor supplies a non-null default.
        /// </summary>
        public void ClearCell()
        {
            if (SelectedBlock.Left == SelectedBlock.Right && SelectedBlock.SelectedNodesCount() == 1)
            {
                GridCell cell = new GridCell(SelectedBlock.TopRow, SelectedBlock.Left);
                if (CellIsNotReadOnly(cell))
                {
                    TreeListNode node = GetNodeByVisibleIndex(cell.Row);
                    TreeListColumn col = GetColumnByVisibleIndex(cell.Column);
                    object newObj = DefaultValue(col, node);
                    if (newObj != null)
                    {
                        cellValueChanged(node, col, newObj);
                        m_GBOMForm.AfterCellValueChanged(this);
                    }
                }
            }
            else
                ClearCells();

        }

        /// <summary>
        /// Prompt identifiers cast to int and passed to DoBOMErrorPrompt.
        /// </summary>
        private enum eBOMErrorPrompt
        {
            ePasteCellsDimensionError = 9,
            eSearchTextNotFound = 10,
            eCapitalizeFormulas = 11,
            eReplaceInFormulas = 12,
        }

        /// <summary>
        /// Concatenates the handler's passive-path strings for the given items and appends ";" when
        /// anything was returned. FindNodesForPassivePaths looks for ";" + path + ";" in this
        /// string, so the closing ";" lets the last entry match.
        /// </summary>
        public string GetFullPassivePaths(int[][] itemPaths)
        {
            string paths = string.Empty;
            foreach (int[] aPath in itemPaths)
            {
                string passivePaths;
                m_GBOMForm.bomMessageHandler.GetPassivePaths(getSchemeIdIndex(), aPath, out passivePaths);
                paths += passivePaths;
            }

            if (paths.Length > 0)
                paths += ";";

            return paths;
        }

        /// <summary>
        /// Reselects rows by their passive paths after the handler has rebuilt the tree, since node
        /// positions may have changed. The old ids are cleared, each match is added with SingleRow
        /// (-1, -1), which leaves the anchor id as it was, and the anchor row is then scrolled into
        /// view.
        /// </summary>
        public void SelectByPassivePaths(string passivePaths)
        {
            if (passivePaths.Length == 0)
                return;

            List<TreeListNode> selectedNodes = new List<TreeListNode>();
            FindNodesForPassivePaths(passivePaths, Nodes, ref selectedNodes); // store node ids to go across reloads

            if (selectedNodes.Count == 0)
                return;

            // Reset the last selection
            ClearNodeIDs();
            foreach (TreeListNode node in selectedNodes)
            { m_block.SingleRow(node, -1, -1); }

            m_GBOMForm.AfterCellValueChanged(this);
            MakeNodeVisible(GetNodeByVisibleIndex(m_block.CellStart.Row));
        }

        /// <summary>
        /// Targets every root node when bForColumn is set, and otherwise the selected visible rows.
        /// Property names are the captions of block columns whose field name ends in "_field";
        /// other slots stay null. For example, Left 2 and Right 4 with only column 3 matching give
        /// [null, caption, null]. Passive paths are taken before the change so the selection can be
        /// restored afterwards.
        /// </summary>
        public void DeleteOverrides(bool bDeleteProperty, bool bForColumn)
        {
            int[][] deleteItemOverridesPath;
            if (bForColumn)
            {
                deleteItemOverridesPath = new int[Nodes.Count][];
                for (int ri = 0; ri < Nodes.Count; ri++)
                    deleteItemOverridesPath[ri] = ItemToPath(Nodes[ri]);
            }
            else
            {
                int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();
                deleteItemOverridesPath = new int[visibleWantedNodes.Length][];
                for (int ri = 0; ri < visibleWantedNodes.Length; ri++)
                {
                    TreeListNode node = GetNodeByVisibleIndex(visibleWantedNodes[ri]);
                    deleteItemOverridesPath[ri] = ItemToPath(node);
                }
            }

            // When bDeleteProperty is false the array is empty, so the handler receives no
            // property names.
            string[] propertiesArray = new string[bDeleteProperty ? 1 + SelectedBlock.Right - SelectedBlock.Left : 0];
            if (bDeleteProperty)
            {
                for (int ci = SelectedBlock.Left; ci <= SelectedBlock.Right; ci++)
                {
                    TreeListColumn col = GetColumnByVisibleIndex(ci);
                    if (col.FieldName.EndsWith("_field"))
                    {
                        propertiesArray[(ci - SelectedBlock.Left)] = col.Caption;
                    }
                }
            }

            string passivePaths = string.Empty;
            if (!bForColumn)
                passivePaths = GetFullPassivePaths(deleteItemOverridesPath);

            if (m_GBOMForm.bomMessageHandler.DeleteOverrides(getSchemeIdIndex(), deleteItemOverridesPath, propertiesArray, bForColumn))
            {
                m_GBOMForm.AfterCellValueChanged(this);
                SelectByPassivePaths(passivePaths);
            }
        }

        /// <summary>
        /// Mirrors DeleteOverrides but also passes each property column's Tag as an integer. Slots
        /// for columns not ending in "_field" keep a null name and a 0 tag.
        /// </summary>
        public void CreateOverrides(bool bCreateProperty, bool bForColumn)
        {
            int[][] deleteItemOverridesPath;
            if (bForColumn)
            {
                deleteItemOverridesPath = new int[Nodes.Count][];
                for (int ri = 0; ri < Nodes.Count; ri++)
                    deleteItemOverridesPath[ri] = ItemToPath(Nodes[ri]);
            }
            else
            {
                int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();
                deleteItemOverridesPath = new int[visibleWantedNodes.Length][];
                for (int ri = 0; ri < visibleWantedNodes.Length; ri++)
                {
                    TreeListNode node = GetNodeByVisibleIndex(visibleWantedNodes[ri]);
                    deleteItemOverridesPath[ri] = ItemToPath(node);
                }
            }

            int propertySize = bCreateProperty ? (1 + (SelectedBlock.Right - SelectedBlock.Left)) : 0;
            string[] propertiesArray = new string[propertySize];
            int[] tagsArray = new int[propertySize];

            if (bCreateProperty)
            {
                for (int ci = SelectedBlock.Left; ci <= SelectedBlock.Right; ci++)
                {
                    TreeListColumn col = GetColumnByVisibleIndex(ci);
                    if (col.FieldName.EndsWith("_field"))
                    {
                        propertiesArray[(ci - SelectedBlock.Left)] = col.Caption;
                        tagsArray[(ci - SelectedBlock.Left)] = Convert.ToInt32(col.Tag.ToString());
                    }
                }
            }

            string passivePaths = string.Empty;
            if (!bForColumn)
                passivePaths = GetFullPassivePaths(deleteItemOverridesPath);

            if (m_GBOMForm.bomMessageHandler.CreateOverrides(getSchemeIdIndex(), deleteItemOverridesPath, propertiesArray, tagsArray, bForColumn))
            {
                m_GBOMForm.AfterCellValueChanged(this);
                SelectByPassivePaths(passivePaths);
            }
        }

        /// <summary>
        /// Walks the tree depth-first. Each node's handler string has its first character dropped
        /// and is split on ';', and the node is added when any piece appears delimited by ';' in
        /// passivePaths. Children are searched only when the node's own string has at least two
        /// characters.
        /// </summary>
        private void FindNodesForPassivePaths(string passivePaths, TreeListNodes nodes, ref List<TreeListNode> selectedNodes)
        {
            foreach (TreeListNode node in nodes)
            {
                string paths;
                int[] aPath = ItemToPath(node);
                m_GBOMForm.bomMessageHandler.GetPassivePaths(getSchemeIdIndex(), aPath, out paths);

                if (paths.Length >= 2)
                {
                    string[] subpaths = paths.Substring(1).Split(';');
                    foreach (string path in subpaths)
                    {
                        if (passivePaths.Contains(";" + path + ";"))
                        {
                            selectedNodes.Add(node);
                            break;
                        }
                    }

                    FindNodesForPassivePaths(passivePaths, node.Nodes, ref selectedNodes);
                }
            }
        }

        /// <summary>
        /// Supplies the value a cleared cell receives. With no editor it is an empty string. The
        /// date editor gives DateTime.MinValue, which cellValueChanged stores as 0 ticks, and the
        /// calc editor gives 0.0. All other named editors give null, which makes the clear skip the
        /// cell.
        /// </summary>
        private object DefaultValue(TreeListColumn column, TreeListNode node)
        {
            RepositoryItem repItem = this.ColumnEditor(column, node);
            if (repItem == null)
                return String.Empty;

            if (repItem.Name == "bomStructureImageComboBox")
            {
                return null;
            }
            else if (repItem.Name == "bomUnitPopupContainerEdit")
            {
                return null;
            }
            else if (repItem.Name == "bomDesignStateEditor")
            {
                return null;
            }
            else if (repItem.Name == "bomRevitCategoryEditor")
            {
                return null;
            }
            else if (repItem.Name == "bomParamPopupContainerEdit")
            {
                return null;
            }
            else if (repItem.Name == "bomMaterialComboBox")
            {
                return null;
            }
            else if (repItem.Name == "bomDateEditor")
            {
                return DateTime.MinValue;
            }
            else if (repItem.Name == "bomCalcEditor")
            {
                return 0.0;
            }
            else if (repItem.Name == "bomYesNoEditor")
            {
                return null;
            }

            return null;
        }

        // static, to find and replace always in the last treelist.
        public static void selectedIndexChanged(TreeListBlockSelector treeList)
        {
            if (m_dlgFindAndReplace == null)
                return;

            m_dlgFindAndReplace.ChangeDriver(treeList);
        }

        public void CloseFindAndReplaceDialog()
        {
            if (m_dlgFindAndReplace != null)
            {
                m_dlgFindAndReplace.Close();
                m_dlgFindAndReplace = null;
            }
        }

        public void Find()
        {
            FindAndReplace(false);
        }

        public void Replace()
        {
            FindAndReplace(true);
        }

        /// <summary>
        /// Seeds the dialog with the text of the focused cell, falling back to row 0 and column 0.
        /// A new dialog is shown modally, so OnFindAndReplaceClosed runs only after it closes. An
        /// existing dialog is reused: its text is updated, it switches to replace mode if asked,
        /// and it is activated.
        /// </summary>
        private void FindAndReplace(bool bReplace)
        {
            int currentRowIdx = GetVisibleIndexByNode(NodeWithFocus);
            int rowIdx = (currentRowIdx == -1) ? 0 : currentRowIdx;
            int colIdx = (m_block.CellStart.Column == -1) ? 0 : m_block.CellStart.Column;

            TreeListNode row = GetNodeByVisibleIndex(rowIdx);
            TreeListColumn column = GetColumnByVisibleIndex(colIdx);
            string cellValue = GetRowCellValue(row, column);

            if (m_dlgFindAndReplace == null)
            {
                Form form = FindForm();

                m_dlgFindAndReplace = new GridSelectorFindAndReplaceDialog(form, this, bReplace, cellValue, false, true);
                m_dlgFindAndReplace.StatusComboSearchVisible = false;
                m_dlgFindAndReplace.ShowDialog(form);
                OnFindAndReplaceClosed();
            }
            else
            {
                m_dlgFindAndReplace.FindText = cellValue;
                if (bReplace)
                    m_dlgFindAndReplace.IsReplaceDialog = true;
                m_dlgFindAndReplace.Activate();
            }
        }

        /// <summary>
        /// Keeps the last search text and case setting for F3, releases the static dialog, and
        /// gives focus back to the block anchor and the form.
        /// </summary>
        private void OnFindAndReplaceClosed()
        {
            m_lastFindText = m_dlgFindAndReplace.FindText;
            m_bLastMatchCase = m_dlgFindAndReplace.MatchCase;
            m_dlgFindAndReplace = null;
            this.ChangeFocusedCell();
            m_GBOMForm.Focus();
        }

        /// <summary>
        /// On a match, collapses the block to the found cell, moves focus there and repaints;
        /// otherwise the handler shows the not-found prompt.
        /// </summary>
        public void OnFind(string searchText, bool bMatchCase, bool bSearchDown)
        {
            int rowFound = -1;
            int columnFound = -1;

            if (FindNextCell(searchText, bMatchCase, bSearchDown, ref rowFound, ref columnFound))
            {
                m_block.CellStart = new GridCell(rowFound, columnFound);
                m_block.CellEnd = m_block.CellStart;

                ChangeFocusedCell();
                InvalidateBlock();
            }
            else
                m_GBOMForm.bomMessageHandler.DoBOMErrorPrompt((int)eBOMErrorPrompt.eSearchTextNotFound);
        }

        /// <summary>
        /// Walks cell by cell from just past the start (the focused cell, or the position given in
        /// the ref arguments) in row order, wrapping columns and moving to the collector's next or
        /// previous node. The start cell itself is checked last. The search fails when the
        /// collector returns no node, and stops after coming back to the start cell.
        /// </summary>
        protected bool FindNextCell(string searchText, bool bMatchCase, bool bSearchDown, ref int idxRowFound, ref int idxColumnFound)
        {
            if (VisibleNodesCount == 0)
                return false;

            int currentRowIdx = GetVisibleIndexByNode(NodeWithFocus);
            int rowIdx = (idxRowFound == -1) ? currentRowIdx : idxRowFound;
            int columnIdx = (idxColumnFound == -1) ? m_block.CellStart.Column : idxColumnFound;

            TreeListNode row = GetNodeByVisibleIndex(rowIdx);
            if (row == null)
                return false;

            FindNodeCollector operation = new FindNodeCollector(m_GBOMForm);
            NodesIterator.DoOperation(operation);

            TreeListNode nextRow = row;
            int nextColumnIdx = columnIdx + 1;
            if (!bSearchDown)
                nextColumnIdx = columnIdx - 1;

            bool bRtn = false;
            while(true)
            {
                if (bSearchDown)
                {
                    // Past the last column, the walk goes to column 0 of the next node; the
                    // mirrored branch goes to the last column of the previous node.
                    if (nextColumnIdx >= VisibleColumns.Count)
                    {
                        nextColumnIdx = 0;
                        nextRow = operation.NextNode(nextRow);
                        if (nextRow == null)
                            return false;
                    }
                }
                else
                {
                    if (nextColumnIdx < 0)
                    {
                        nextColumnIdx = VisibleColumns.Count - 1;
                        nextRow = operation.PrevNode(nextRow);
                        if (nextRow == null)
                            return false;
                    }
                }

                bRtn = FindTextInCell(nextRow, VisibleColumns[nextColumnIdx], searchText, bMatchCase);
                if (bRtn)
                {
                    idxRowFound = GetVisibleIndexByNode(nextRow);
                    // The found node may not be a visible row; it is made visible first so a valid
                    // row index can be returned.
                    if (idxRowFound == -1)
                    {
                        MakeNodeVisible(nextRow);
                        idxRowFound = GetVisibleIndexByNode(nextRow);
                    }

                    idxColumnFound = nextColumnIdx;
                    break;
                }

                // Stops after the starting cell has been tested, so a full cycle with no match
                // ends instead of looping.
                if (nextColumnIdx == columnIdx && nextRow == row)
                    break;

                if (bSearchDown)
                    nextColumnIdx++;
                else
                    nextColumnIdx--;
            }

            return bRtn;
        }

        /// <summary>
        /// Resolves a grid cell to its node and column and delegates to the overload below.
        /// </summary>
        protected bool FindTextInCell(GridCell cell, string searchText, bool bMatchCase)
        {
            TreeListNode node = GetNodeByVisibleIndex(cell.Row);
            TreeListColumn column = GetColumnByVisibleIndex(cell.Column);

            return FindTextInCell(node, column, searchText, bMatchCase);
        }

        /// <summary>
        /// Without bMatchCase, both strings are uppercased. An empty search text matches only empty
        /// cells. Boolean columns accept only "TRUE" or "FALSE" and compare the whole value; all
        /// other columns match on a substring.
        /// </summary>
        protected bool FindTextInCell(TreeListNode row, TreeListColumn column, string searchText, bool bMatchCase)
        {
            string cellValue = GetRowCellValue(row, column);
            if (!bMatchCase)
            {
                searchText = searchText.ToUpper();
                cellValue = cellValue.ToUpper();
            }

            if (string.IsNullOrEmpty(searchText) && !string.IsNullOrEmpty(cellValue))
                return false;

            bool bRtn = false;
            if (column.ColumnType == typeof(bool))
            {
                if (!(string.Compare(searchText, "TRUE", true) == 0 || string.Compare(searchText, "FALSE", true) == 0))
                    return false;

                if (string.Compare(cellValue, searchText, true) == 0)
                    bRtn = true;

            }
            else if (cellValue.IndexOf(searchText) != -1)
                bRtn = true;
            
            return bRtn;
        }

        /// <summary>
        /// Replaces text in the focused cell if it matches, then finds the next match. The new text
        /// is applied with PasteCells, which writes a single value into every cell of the block;
        /// after a find the block is the found cell alone. On boolean columns the whole cell text
        /// is replaced.
        /// </summary>
        public void OnReplace(string searchText, bool bMatchCase, bool bSearchDown, string replaceText)
        {
            TreeListNode currentRow = NodeWithFocus;
            TreeListColumn column = GetColumnByVisibleIndex(m_block.CellStart.Column);
            int currentRowIdx = GetVisibleIndexByNode(currentRow);
            int currentColumnIdx = column.VisibleIndex;

            string rowCellValue = GetRowCellValue(currentRow, column);
            string findText = searchText;
            if (column.ColumnType == typeof(bool))
                findText = rowCellValue;

            bool bIsFormula = false;
            int[] aPath = ItemToPath(currentRow);
            string formulaStr;
            if (m_GBOMForm.bomMessageHandler.Formula(getSchemeIdIndex(), aPath, column.FieldName, Convert.ToInt32(column.Tag.ToString()), out formulaStr) == 1 && formulaStr != rowCellValue)
            {
                bIsFormula = true;
            }

            try
            {
                // Case handling comes from the dialog's MatchCase rather than the bMatchCase
                // argument. Regex.Escape makes the search a literal string.
                RegexOptions options = m_dlgFindAndReplace.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase;
                if (Regex.IsMatch(rowCellValue, Regex.Escape(findText), options))
                {
                    bool bAllow = true;

                    if (bIsFormula)
                    {
                        // Any prompt answer other than No blocks the replacement in this formula
                        // cell.
                        if (m_GBOMForm.bomMessageHandler.DoBOMErrorPrompt((int)eBOMErrorPrompt.eReplaceInFormulas) != (int)System.Windows.Forms.DialogResult.No)
                            bAllow = false;
                    }

                    if (!bIsFormula || bAllow)
                    {
                        rowCellValue = Regex.Replace(rowCellValue, Regex.Escape(findText), replaceText, options);
                        PasteCells(rowCellValue, false);
                    }
                }
            }
            catch (OutOfMemoryException)
            {
            }

            int rowIdx = currentRowIdx;
            int colIdx = currentColumnIdx;
            if (FindNextCell(searchText, bMatchCase, bSearchDown, ref rowIdx, ref colIdx))
            {
                m_block.CellStart = new GridCell(rowIdx, colIdx);
                m_block.CellEnd = m_block.CellStart;
                ChangeFocusedCell();
                InvalidateBlock();
            }
        }

        /// <summary>
        /// Replaces in every matching writable cell of the replace-all scope. Each hit collapses
        /// m_block to that cell so the single-value paste writes only there. Passing bReplaceAll
        /// suppresses the per-paste notification and the size prompt. The formula prompt is asked
        /// at most once, and the original cell is focused again at the end.
        /// </summary>
        public void OnReplaceAll(string searchText, bool bMatchCase, string replaceText)
        {
            bool bReplace = true;
            bool bDoneCheckForFormula = false;

            int currentRowIdx = GetVisibleIndexByNode(NodeWithFocus);
            int currentColumnIdx = m_block.CellStart.Column;
            // A separate Block, so moving m_block from cell to cell does not change the set of
            // rows and columns being walked.
            Block actionBlock = GetReplaceAllBlock();

            BeginSort();
            bool bCellChanged = false;
            int[] visibleWantedNodes = actionBlock.SelectionToSortedVisibleIndexes();
            for (int vi = 0; vi < visibleWantedNodes.Length; vi++)
            {
                for (int ci = actionBlock.Left; ci <= actionBlock.Right; ci++)
                {
                    GridCell cell = new GridCell(visibleWantedNodes[vi], ci);
                    if (FindTextInCell(cell, searchText, bMatchCase))
                    {
                        m_block.CellStart = new GridCell(visibleWantedNodes[vi], ci);
                        m_block.CellEnd = m_block.CellStart;

                        if (CellIsNotReadOnly(m_block.CellStart))
                        {
                            TreeListNode row = GetNodeByVisibleIndex(visibleWantedNodes[vi]);
                            TreeListColumn column = GetColumnByVisibleIndex(ci);
                            string rowCellValue = GetRowCellValue(row, column);
                            string toFind = searchText;
                            if (column.ColumnType == typeof(bool))
                                toFind = rowCellValue;

                            bool bIsFormula = false;
                            int[] aPath = ItemToPath(row);
                            string formulaStr;
                            if (m_GBOMForm.bomMessageHandler.Formula(getSchemeIdIndex(), aPath, column.FieldName, Convert.ToInt32(column.Tag.ToString()), out formulaStr) == 1 && formulaStr != rowCellValue)
                            {
                                bIsFormula = true;
                                if (!bDoneCheckForFormula)
                                {
                                    bDoneCheckForFormula = true;
                                    if (m_GBOMForm.bomMessageHandler.DoBOMErrorPrompt((int)eBOMErrorPrompt.eReplaceInFormulas) != (int)System.Windows.Forms.DialogResult.No)
                                        bReplace = false;
                                }
                            }

                            if ((!bReplace && bIsFormula))
                                continue;

                            try
                            {
                                RegexOptions options = bMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase;
                                string origStr = rowCellValue;
                                rowCellValue = Regex.Replace(rowCellValue, Regex.Escape(toFind), replaceText, options);
                                if (rowCellValue != origStr)
                                {
                                    PasteCells(rowCellValue, true);
                                    bCellChanged = true;
                                }
                            }
                            catch (OutOfMemoryException)
                            {
                            }
                        }
                    }
                }
            }

            EndSort();

            if (bCellChanged)
                m_GBOMForm.AfterCellValueChanged(this);

            // Restores the previous focus by its saved visible row and column indexes.
            m_block.CellStart = new GridCell(currentRowIdx, currentColumnIdx);
            m_block.CellEnd = m_block.CellStart;
            ChangeFocusedCell();
            InvalidateBlock();
        }

        /// <summary>
        /// With at most one selected row and a single column, the scope is the whole grid from
        /// (0,0) to the last visible row and column; otherwise it is a copy of the current block.
        /// </summary>
        private Block GetReplaceAllBlock()
        {
            int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();

            Block ab = null;
            if (m_block == null || (visibleWantedNodes.Length <= 1 && m_block.Left == m_block.Right))
            {
                ab = new Block(this, new GridCell(0, 0));
                ab.CellEnd = new GridCell(VisibleNodesCount - 1, VisibleColumns.Count - 1);
            }
            else
                ab = new Block(m_block);

            return ab;
        }

        /// <summary>
        /// Paints block membership. Cells other than the focused one are darkened by 32 per
        /// channel; channels below 32 are left as they are, so white 255 becomes 223 while 20 stays
        /// 20. Two-pixel borders go wherever the neighboring row is unselected and on the Left and
        /// Right columns, so separate runs each get an outline.
        /// </summary>
        public void OnGridCustomDrawCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            GridCell gridCell = new GridCell(GetVisibleIndexByNode(e.Node), e.Column.VisibleIndex);
            if (!SelectedBlock.Contains(gridCell))
                return;

            if ((e.Node != NodeWithFocus) || (e.Column != FocusedColumn))
            {
                const byte diff = 32;
                Color c = e.Appearance.Options.UseBackColor ? e.Appearance.BackColor : SystemColors.Window;
                c = Color.FromArgb(
                    c.R >= diff ? c.R - diff : c.R,
                    c.G >= diff ? c.G - diff : c.G,
                    c.B >= diff ? c.B - diff : c.B);
                e.Appearance.BackColor = c;
            }
            e.Appearance.DrawBackground(e.Graphics, e.Cache, e.Bounds);
            // Resets the shared appearance after drawing, so the darkened color does not carry
            // over to the next cell painted.
            e.Appearance.BackColor = Appearance.Row.BackColor;
            e.Appearance.Options.UseBackColor = false;

            if (!SelectedBlock.BetweenNodes(gridCell.Row - 1))
                e.Graphics.FillRectangle(Brushes.Black, e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, 2);
            if (!SelectedBlock.BetweenNodes(gridCell.Row + 1))
                e.Graphics.FillRectangle(Brushes.Black, e.Bounds.Left, e.Bounds.Bottom - 2, e.Bounds.Width, 2);
            if (gridCell.Column == SelectedBlock.Left)
                e.Graphics.FillRectangle(Brushes.Black, e.Bounds.Left, e.Bounds.Top, 2, e.Bounds.Height);
            if (gridCell.Column == SelectedBlock.Right)
                e.Graphics.FillRectangle(Brushes.Black, e.Bounds.Right - 2, e.Bounds.Top, 2, e.Bounds.Height);

            // The 6x6 drag-copy handle goes on the bottom-right cell of a contiguous block, but
            // only when the block has several rows or a single column; its rectangle is kept for
            // hit testing.
            if ((SelectedBlock.IsSingleBlock()) && (gridCell.Row == SelectedBlock.BottomRow) && (gridCell.Column == SelectedBlock.Right))
            {
                if (SelectedBlock.SelectedNodesCount() > 1 || SelectedBlock.Right == SelectedBlock.Left)
                {
                    m_rectDragCopyIndicator = new Rectangle(e.Bounds.Right - 6, e.Bounds.Bottom - 6, 6, 6);
                    e.Graphics.FillRectangle(Brushes.Black, m_rectDragCopyIndicator);
                }
            }

            // For a first-column cell below a selected row, this finds the cell 2 pixels above the
            // top-right corner. If its left edge differs, a 1-pixel line is drawn across the
            // horizontal gap between the two left edges.
            if (SelectedBlock.BetweenNodes(gridCell.Row - 1) && gridCell.Column == 0)
            {
                TreeListHitInfo hit = this.CalcHitInfo(
                    new Point(e.Bounds.Right - 2, e.Bounds.Top - 2));
                int nColWidth = Math.Abs(hit.Bounds.Left - e.Bounds.Left);
                if (nColWidth > 0 && hit.HitInfoType == HitInfoType.Cell)
                {
                    e.Graphics.FillRectangle(Brushes.Black,
                        Math.Min(hit.Bounds.Left, e.Bounds.Left), e.Bounds.Top - 1, nColWidth + 2, 1);
                }
            }
        }

        /// <summary>
        /// Handles keys itself. While the mouse is captured, keys are swallowed unless a header,
        /// row or edge drag is active. With Shift, movement starts from CellEnd and extends the
        /// block; otherwise it starts from CellStart and the anchor then follows the end. The
        /// modifier tests use ==, so Ctrl+Shift counts as neither Shift nor Ctrl.
        /// </summary>
        public void OnGridKeyDown(object sender, KeyEventArgs e)
        {
            if (Capture == true)
            {
                if (!IsFlagOn(Flags.columnDrag) && !IsFlagOn(Flags.rowDrag) && !IsFlagOn(Flags.columnEdgeDrag))
                    e.Handled = true;
                return;
            }

            bool blnHandled = false;
            bool bRefreshGrid = false;
            // Shift continues from the moving end; other keys start from the anchor.
            GridCell currentCell = (Control.ModifierKeys == Keys.Shift) ? m_block.CellEnd : m_block.CellStart;
            GridCell newCell = new GridCell();
            int newIdx;

            switch (e.KeyCode)
            {
                // Delete clears the selection; editing shortcuts set bRefreshGrid so the keystroke
                // is swallowed below.
                case Keys.Delete:
                    ClearCell();
                    bRefreshGrid = true;
                    break;

                case Keys.C:
                case Keys.Insert:
                    if (Control.ModifierKeys == Keys.Control)
                    {
                        CopyToClipboard();
                        bRefreshGrid = true;
                    }
                    break;

                case Keys.H:
                    if (Control.ModifierKeys == Keys.Control)
                    {
                        Replace();
                        bRefreshGrid = true;
                    }
                    break;

                case Keys.F:
                    if (Control.ModifierKeys == Keys.Control)
                    {
                        Find();
                        bRefreshGrid = true;
                    }
                    break;

                case Keys.F3:
                    if (m_dlgFindAndReplace == null)
                    {
                        bool bSeachDown = (Control.ModifierKeys == Keys.Shift) ? false : true;
                        OnFind(m_lastFindText, m_bLastMatchCase, bSeachDown);
                    }
                    else
                        m_dlgFindAndReplace.Activate();
                    bRefreshGrid = true;
                    break;

                case Keys.V:
                    if (Control.ModifierKeys == Keys.Control)
                    {
                        PasteCells();
                        bRefreshGrid = true;
                    }
                    break;

                case Keys.Up:
                    // Clamped at row 0; the last row is the bound for Down.
                    newIdx = (currentCell.Row == 0) ? currentCell.Row : currentCell.Row - 1;
                    newCell = new GridCell(newIdx, currentCell.Column);
                    m_block.CellEnd = newCell;
                    blnHandled = true;
                    break;

                case Keys.Down:
                    newIdx = (currentCell.Row == (VisibleNodesCount - 1)) ? currentCell.Row : currentCell.Row + 1;
                    newCell = new GridCell(newIdx, currentCell.Column);
                    m_block.CellEnd = newCell;
                    blnHandled = true;
                    break;

                case Keys.Left:
                    if (Control.ModifierKeys == Keys.Control)
                        return;

                    newIdx = (currentCell.Column == 0) ? currentCell.Column : currentCell.Column - 1;
                    newCell = new GridCell(currentCell.Row, newIdx);
                    m_block.CellEnd = newCell;
                    blnHandled = true;
                    break;

                case Keys.Right:
                    if (Control.ModifierKeys == Keys.Control)
                        return;

                    newIdx = (currentCell.Column == VisibleColumns.Count - 1) ? currentCell.Column : currentCell.Column + 1;
                    newCell = new GridCell(currentCell.Row, newIdx);
                    m_block.CellEnd = newCell;
                    blnHandled = true;
                    break;

                case Keys.Home:
                    if (Control.ModifierKeys == Keys.Control)
                        newCell = new GridCell(0, 0);
                    else
                        newCell = new GridCell(currentCell.Row, 0);

                    m_block.CellEnd = newCell;
                    blnHandled = true;
                    break;

                case Keys.End:
                    if (Control.ModifierKeys == Keys.Control)
                        newCell = new GridCell(VisibleNodesCount - 1, VisibleColumns.Count - 1);
                    else
                        newCell = new GridCell(currentCell.Row, VisibleColumns.Count - 1);

                    m_block.CellEnd = newCell;
                    blnHandled = true;
                    break;

                case Keys.PageUp:
                    // Moves by one page of visible rows and scrolls the same amount. For example,
                    // row 30 with 20 rows visible and top index 25 gives row 10 and top 5.
                    newIdx = Math.Max(currentCell.Row - ViewInfo.VisibleRowCount, 0);
                    newCell = new GridCell(newIdx, currentCell.Column);
                    m_block.CellEnd = newCell;
                    TopVisibleNodeIndex = Math.Max(TopVisibleNodeIndex - ViewInfo.VisibleRowCount, 0);
                    blnHandled = true;
                    break;

                case Keys.PageDown:
                    // Clamped to the last row. The top index is capped at count minus a page; for
                    // example, 100 nodes, 20 rows and top 75 give top 80.
                    newIdx = Math.Min(currentCell.Row + ViewInfo.VisibleRowCount, VisibleNodesCount - 1);
                    newCell = new GridCell(newIdx, currentCell.Column);
                    m_block.CellEnd = newCell;
                    TopVisibleNodeIndex =
                        Math.Min(TopVisibleNodeIndex + ViewInfo.VisibleRowCount, VisibleNodesCount - ViewInfo.VisibleRowCount);
                    blnHandled = true;
                    break;

                // Tab closes any editor and steps to the next cell, wrapping at row and grid ends;
                // Shift+Tab steps backward. Shift+Tab still collapses the anchor below.
                case Keys.Tab:
                    CloseEditor();
                    bool bDirectionDown = (Control.ModifierKeys == Keys.Shift) ? false : true;
                    ShowNextCell(bDirectionDown);
                    blnHandled = true;
                    break;

                case Keys.Escape:
                    m_GBOMForm.Close();
                    bRefreshGrid = true;
                    break;

                default:
                    break;
            }

            if (blnHandled)
            {
                // Without Shift, or with Shift+Tab, the anchor jumps to the new end and the
                // control's focus follows. With Shift, only the end row is scrolled into view.
                if ((Control.ModifierKeys != Keys.Shift) || ((Control.ModifierKeys == Keys.Shift) && (e.KeyCode == Keys.Tab))) //shift tab
                {
                    m_block.CellStart = new GridCell(m_block.CellEnd);
                    ChangeFocusedCell();
                }
                else
                    MakeNodeVisible(GetNodeByVisibleIndex(m_block.CellEnd.Row));

                ScrollToColumn(m_block.CellEnd.Column);
                InvalidateBlock();
                // Keyboard moves report the selection immediately, while mouse gestures defer it
                // to mouse up.
                BuildSelection();

                m_GBOMForm.CloseAllMenus();
            }

            if (blnHandled | bRefreshGrid)  // throw away the keystroke by setting e.handled
            {
                e.Handled = true;
                return;
            }

            // Lets an unhandled, non-Ctrl key start the cell editor with the typed character.
            if (Control.ModifierKeys != Keys.Control)
                OptionsBehavior.Editable = true;
        }

        /// <summary>
        /// Reconciles the block after the control moved its own focus, either after an editor was
        /// hidden or from a Selection-state column click. Editing is switched off first.
        /// Code-driven focus changes are ignored, and so is a focused cell already inside the
        /// block. Otherwise the column-only path narrows the block's columns to the focused column,
        /// and the editor path collapses the block to the focused cell.
        /// </summary>
        public void CheckFocusedCellInBlock()
        {
            OptionsBehavior.Editable = false;
            if (IsFlagOn(Flags.inChangeCellFocus))
                return;

            if (!IsFlagOn(Flags.hiddenEditor) && !IsFlagOn(Flags.selectionFromFocusedColumn))
                return;

            bool changeSelectionColumn = IsFlagOn(Flags.selectionFromFocusedColumn);
            UnsetFlag(Flags.hiddenEditor);
            UnsetFlag(Flags.selectionFromFocusedColumn);

            TreeListColumn focusedColumn = FocusedColumn;
            TreeListNode focusedNode = FocusedNode;
            if ((focusedNode == null) || (focusedColumn == null))
                return;

            GridCell cell = new GridCell(GetVisibleIndexByNode(focusedNode), focusedColumn.VisibleIndex);

            if (SelectedBlock.Contains(cell))
                return;

            if (changeSelectionColumn)
                m_block.SetColumns(cell.Column, cell.Column);
            else
            {
                m_block.CellStart = cell;
                m_block.CellEnd = cell;
            }
            BuildSelection();
        }

        /// <summary>
        /// Starts every mouse gesture by clearing edit mode and the drag flags. A press on the
        /// drag-copy handle captures the block text and leaves the selection alone. Cell presses
        /// extend with Shift, toggle the row with Ctrl, or start a new block. Row-header presses do
        /// the same with full-width rows. Header presses select a column, and column edges only set
        /// a flag.
        /// </summary>
        public void OnGridMouseDown(object sender, MouseEventArgs e)
        {
            AllowEditing = false;

            UnsetFlag(Flags.inShowTreeListMenu);
            CloseEditor();
            OptionsBehavior.Editable = false;
            UnsetFlag(Flags.rowDrag);
            UnsetFlag(Flags.columnDrag);
            UnsetFlag(Flags.columnEdgeDrag);

            bool focusChanged = false;
            if (e.Button == MouseButtons.Left || (e.Button == MouseButtons.Right))
            {
                if (!Focused)
                    Focus();

                TreeListHitInfo hit = this.CalcHitInfo(new Point(e.X, e.Y));
                bool bRefreshNeeded = false;

                if (m_rectDragCopyIndicator.Contains(e.X, e.Y))
                {
                    // drag copy mode
                    bRefreshNeeded = true;
                    m_dcstring = BuildClipboardString();
                }

                if ((hit.HitInfoType == HitInfoType.Cell) || (hit.HitInfoType == HitInfoType.Button) ||
                    (hit.HitInfoType == HitInfoType.RowIndicator) || (hit.HitInfoType == HitInfoType.SelectImage))
                {
                    bool bDrag = false;
                    if (hit.HitInfoType == HitInfoType.Button)
                    {
                        // A button hit has no column, so nearby points 2 pixels up, left and
                        // diagonally are tried until one lands in a column.
                        TreeListHitInfo hitMaybe = this.CalcHitInfo(new Point(e.X, e.Y - 2));
                        if (hitMaybe.Column != null)
                            hit = hitMaybe;
                        else
                        {
                            hitMaybe = this.CalcHitInfo(new Point(e.X - 2, e.Y));
                            if (hitMaybe.Column != null)
                                hit = hitMaybe;
                            else
                            {
                                hitMaybe = this.CalcHitInfo(new Point(e.X - 2, e.Y - 2));
                                if (hitMaybe.Column != null)
                                    hit = hitMaybe;
                            }
                        }
                    }

                    if (!bRefreshNeeded)
                    {
                        if (hit.HitInfoType == HitInfoType.Cell)
                        {
                            GridCell cell = new GridCell(GetVisibleIndexByNode(hit.Node), hit.Column.VisibleIndex);
                            // A right-click inside the block keeps the selection, so the context
                            // menu acts on it; a left click or a right-click outside changes it.
                            if (e.Button == MouseButtons.Left || (!m_block.Contains(cell)))
                            {
                                focusChanged = true;
                                if (Control.ModifierKeys == Keys.Shift)
                                {
                                    m_block.CellEnd = cell;
                                    bDrag = true;
                                }
                                else if (Control.ModifierKeys == Keys.Control)
                                {
                                    // Ctrl+click toggles the row and moves the end column to the
                                    // clicked column; ctrlDrag then keeps mouse moves from
                                    // stretching the block.
                                    m_block.SingleRow(hit.Node, -1, cell.Column);
                                    // need to discriminate between a ctrl+click a node in the multi-nodes selection
                                    // and a ctrl+drag the full set of selected nodes
                                    SetFlag(Flags.ctrlDrag);
                                    bDrag = true;
                                }
                                else
                                {
                                    m_block = new Block(this, cell);
                                    bDrag = true;
                                }
                            }
                        }
                        else
                        {
                            focusChanged = true;
                            int visibleIndex = GetVisibleIndexByNode(hit.Node);

                            if (Control.ModifierKeys == Keys.Shift)
                            {
                                // The CellStart setter discards the other rows, so Shift on a row
                                // header restarts from the current end row and spans all columns
                                // to the clicked row.
                                m_block.CellStart = new GridCell(m_block.CellEnd.Row, 0);
                                m_block.CellEnd = new GridCell(visibleIndex, VisibleColumns.Count - 1);
                                bDrag = true;
                            }
                            else if (Control.ModifierKeys == Keys.Control)
                            {
                                m_block.SingleRow(hit.Node, 0, VisibleColumns.Count - 1);
                                // need to discriminate between a ctrl+click a node in the multi-nodes selection
                                // and a ctrl+drag the full set of selected nodes
                                SetFlag(Flags.ctrlDrag);
                                bDrag = true;
                            }
                            else
                            {
                                Block newBlock = new Block(this, new GridCell(visibleIndex, 0));
                                newBlock.CellEnd = new GridCell(visibleIndex, VisibleColumns.Count - 1);
                                // The selection is replaced only when the clicked row is not
                                // already fully inside it, so an existing multi-row block survives
                                // and can be dragged.
                                if (!m_block.Contains(newBlock.CellStart) || !m_block.Contains(newBlock.CellEnd))
                                {
                                    m_block = newBlock;
                                    bDrag = true;
                                }
                                SetFlag(Flags.rowDrag);
                            }
                        }

                        // With Shift the anchor stays where it was, so the control's focus is not
                        // moved.
                        if (Control.ModifierKeys != Keys.Shift && focusChanged)
                            ChangeFocusedCell();

                        if (bDrag)
                            SetFlag(Flags.buildSelectionOnMouseUp);
                    }

                    // Capturing on left presses keeps mouse moves flowing to this control while
                    // dragging outside it.
                    if (e.Button == MouseButtons.Left)
                        this.Capture = true;

                    InvalidateBlock();
                }
                else if (hit.HitInfoType == HitInfoType.Column)
                {
                    m_block.SetColumns(hit.Column.VisibleIndex, hit.Column.VisibleIndex);
                    SetFlag(Flags.columnDrag);
                    ChangeFocusedCell();
                    this.Capture = true;
                    InvalidateBlock();
                }
                else if (hit.HitInfoType == HitInfoType.ColumnEdge)
                {
                    SetFlag(Flags.columnEdgeDrag);
                }

                if (bRefreshNeeded)
                {
                    // Snapshots the block as the drag-copy source. The selection code above was
                    // skipped for handle presses, so this equals the current block.
                    m_dcblockSource = new DragCopySourceBlock(m_block);
                }
            }
        }

        /// <summary>
        /// Extends the block while the left button is held under capture. A multi-column drag-copy
        /// source only changes rows and keeps the source's end column; a multi-row source only
        /// changes columns. An ordinary drag changes both unless a header, row, Ctrl or edge drag
        /// is active. The cursor over the handle shows WE for multi-row blocks, NS for a
        /// multi-column single row, and SizeAll for one cell.
        /// </summary>
        public void OnGridMouseMove(object sender, MouseEventArgs e)
        {
            TreeListHitInfo hit = this.CalcHitInfo(new Point(e.X, e.Y));
            if (hit.HitInfoType == HitInfoType.ColumnEdge || hit.HitInfoType == HitInfoType.Column)
                return;

            if ((e.Button == MouseButtons.Left) && Capture)
            {
                int origRow = m_block.CellEnd.Row;
                int origCol = m_block.CellEnd.Column;

                // update cell selection
                if (hit.HitInfoType == HitInfoType.Cell)
                {
                    GridCell newEndCell = null;

                    if (m_dcblockSource != null && m_dcblockSource.IsNSDragCopy)
                        newEndCell = new GridCell(GetVisibleIndexByNode(hit.Node), m_dcblockSource.CellEnd.Column);
                    else if (m_dcblockSource != null && m_dcblockSource.IsWEDragCopy)
                        newEndCell = new GridCell(m_dcblockSource.CellEnd.Row, hit.Column.VisibleIndex);
                    else if (!IsFlagOn(Flags.columnDrag) && !IsFlagOn(Flags.rowDrag) && !IsFlagOn(Flags.ctrlDrag) &&
                        !IsFlagOn(Flags.columnEdgeDrag))
                        newEndCell = new GridCell(GetVisibleIndexByNode(hit.Node), hit.Column.VisibleIndex);

                    // Work is done only when the end cell really changes: set it, scroll one cell
                    // beyond it, repaint, and defer BuildSelection to mouse up.
                    if (newEndCell != null && !m_block.CellEnd.Equals(newEndCell))
                    {
                        m_block.CellEnd = newEndCell;
                        ScrollGrid(origRow, origCol, m_block.CellEnd.Row, m_block.CellEnd.Column);
                        InvalidateBlock();
                        SetFlag(Flags.buildSelectionOnMouseUp);
                    }
                }
            }

            if (!Capture && m_rectDragCopyIndicator.Contains(e.X, e.Y))
            {
                if (SelectedBlock.SelectedNodesCount() > 1)
                    Cursor = System.Windows.Forms.Cursors.SizeWE;
                else if (SelectedBlock.Right != SelectedBlock.Left)
                    Cursor = System.Windows.Forms.Cursors.SizeNS;
                else
                    Cursor = System.Windows.Forms.Cursors.SizeAll;
            }
            else if (!IsFlagOn(Flags.columnDrag) && !IsFlagOn(Flags.rowDrag) && !IsFlagOn(Flags.columnEdgeDrag))
                Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Ends a gesture by building any deferred selection and refreshing the formula bar.
        /// Capture is released unless a header, row or edge drag is in progress. A right-click on a
        /// cell, an empty area, a row indicator or a select image opens the context menu. Otherwise
        /// a pending drag-copy is pasted, or a left click on a column header may mark a sort change
        /// for best fit. The drag-copy state is always cleared at the end.
        /// </summary>
        public void OnGridMouseUp(object sender, MouseEventArgs e)
        {
            if (IsFlagOn(Flags.buildSelectionOnMouseUp))
            {
                UnsetFlag(Flags.buildSelectionOnMouseUp);
                BuildSelection();

                m_GBOMForm.UpdateFormulabarEditbox();
            }

            if (this.Capture && !IsFlagOn(Flags.columnDrag) && !IsFlagOn(Flags.rowDrag) && !IsFlagOn(Flags.columnEdgeDrag))
                this.Capture = false;

            bool bColumnEdgeChanged = IsFlagOn(Flags.columnEdgeDrag);
            UnsetFlag(Flags.ctrlDrag);
            UnsetFlag(Flags.columnEdgeDrag);

            TreeListHitInfo hit = this.CalcHitInfo(new Point(e.X, e.Y));
            
            if ((e.Button == MouseButtons.Right) &&
                ((hit.HitInfoType == HitInfoType.Cell) || (hit.HitInfoType == HitInfoType.Empty) ||
                (hit.HitInfoType == HitInfoType.RowIndicator) || (hit.HitInfoType == HitInfoType.SelectImage)))
            {
                popupRCM(e);
            }
            else
            {
                if (m_dcblockSource != null)
                    PasteCells(m_dcstring, false);
                else if (hit.HitInfoType == HitInfoType.Column && !bColumnEdgeChanged && e.Button == MouseButtons.Left)
                {
                    if (m_GBOMForm.bestFitAllColumns)
                    {
                        // Wait for sorting to finish before BestFit
                        bool bSorting = hit.Column.SortOrder != SortOrder.None;

                        // A sort change is expected for Shift on an unsorted column, Ctrl on a
                        // sorted column, or any plain click; LayoutUpdated then fits the columns.
                        if (Control.ModifierKeys == Keys.Shift)
                        {
                            if (bSorting == false)
                                SetFlag(Flags.columnSortOrderChanged);
                        }
                        else if (Control.ModifierKeys == Keys.Control)
                        {
                            if (bSorting == true)
                                SetFlag(Flags.columnSortOrderChanged);
                        }
                        else
                            SetFlag(Flags.columnSortOrderChanged);
                    }
                }
            }

            m_dcblockSource = null;
            m_dcstring = String.Empty;
        }

        /// <summary>
        /// If UI Automation clients are listening, raises a custom automation event for the element
        /// under the mouse. Then, for column menus with best fit on, the sort ascending and
        /// descending items mark a pending sort change.
        /// </summary>
        public void treeList_TreeListMenuItemClick(object sender, TreeListMenuItemClickEventArgs e)
        {
            // AD-UIA interop code
            if (UiaCoreProviderApi.UiaClientsAreListening() && Provider != null)
            {
                var elementInfo = ElementInfoHelper.GetAutomationElementInfoFromPoint(
                    System.Windows.Forms.Control.MousePosition.X, 
                    System.Windows.Forms.Control.MousePosition.Y, new IntPtr(0));
                ElementInfoHelper.RaiseCustomAutomationEvent(Provider, 20009, null, elementInfo);
            }


            if (e.MenuType != TreeListMenuType.Column)
                return;

            if (!m_GBOMForm.bestFitAllColumns)
                return;

            TreeListStringId tid = (TreeListStringId)e.MenuItem.Tag;
            if (tid == TreeListStringId.MenuColumnSortDescending || tid == TreeListStringId.MenuColumnSortAscending)
                SetFlag(Flags.columnSortOrderChanged);
        }

        /// <summary>
        /// Consumes the pending sort flag once, after the layout has updated, and fits every column
        /// if the form asks for it.
        /// </summary>
        public void treeList_LayoutUpdated(object sender, EventArgs e)
        {
            // wait for sorting to finish before doing BestFit
            if (!IsFlagOn(Flags.columnSortOrderChanged))
                return;

            UnsetFlag(Flags.columnSortOrderChanged);

            if (m_GBOMForm.bestFitAllColumns)
                BestFitColumns(false);
        }

        /// <summary>
        /// Builds and shows the right-click menu, only for a plain right-click in the Regular
        /// state. With no node under the mouse, only the view options menu can appear, for schemes
        /// above 0 on empty space. Otherwise the override items are set from the selected rows,
        /// ignoring disabled rows, and from the cell styles of the block's columns, and the menu is
        /// chosen by what was hit.
        /// </summary>
        private void popupRCM(MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Right) && (Control.ModifierKeys == Keys.None) && (State == TreeListState.Regular) && (!IsFlagOn(Flags.inShowTreeListMenu)))
            {
                m_GBOMForm.PreRequestCustomContextMenu();
                m_GBOMForm.RequestCustomContextMenu();
                m_GBOMForm.PostRequestCustomContextMenu();
                TreeListHitInfo hit = CalcHitInfo(new Point(e.X, e.Y));
                if (hit.Node == null)
                {
                    if (getSchemeIdIndex() > 0 && hit.HitInfoType == HitInfoType.Empty)
                    {
                        m_GBOMForm.viewOptionsContextMenu.ShowPopup(Control.MousePosition);
                        m_GBOMForm.updateViewOptionsButtons();
                    }
                    return;
                }
                else
                {
                    BomItemCookie itemCookie = hit.Node.Tag as BomItemCookie;

                    bool bInitializeAsQuantity = true;
                    // Property override items apply only when every column in the block has a
                    // field name ending in "_field".
                    for (int ci = SelectedBlock.Left; ci <= SelectedBlock.Right; ci++)
                    {
                        TreeListColumn col = GetColumnByVisibleIndex(ci);
                        if (!col.FieldName.EndsWith("_field"))
                        {
                            bInitializeAsQuantity = false;
                            break;
                        }
                    }

                    bool anyOverrides = false;
                    bool bNeedsDeleteOverrideMenuItem = false;
                    bool hasLockedItem = false;
                    bool hasOverridenProperty = false;
                    bool hasNormalProperty = false;
                    bool bHasOnlyOverridesProp = false;
                    bool bReadOnlyState = false;

                    int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();

                    for (int vi = 0; vi < visibleWantedNodes.Length; vi++)
                    {
                        TreeListNode node = GetNodeByVisibleIndex(visibleWantedNodes[vi]);
                        BomItemCookie bomItemCookie = node.Tag as BomItemCookie;
                        if (BOMTreeTools.isDisabledRowStyle(bomItemCookie))
                            continue;

                        bool bCanOverride = true;
                        if (bomItemCookie.Overrides)
                            bNeedsDeleteOverrideMenuItem = true;
                        else if (node.ImageIndex == 34) // folder icon
                            hasLockedItem = true;
                        else
                            hasNormalProperty = true;

                        int[] aPath = ItemToPath(node);
                        // An item that cannot be overridden clears anyOverrides and the
                        // delete-override item, and it also turns off bCanOverride for its style
                        // checks below.
                        if (m_GBOMForm.CanOverride(aPath))
                            anyOverrides = true;
                        else
                            bCanOverride = bNeedsDeleteOverrideMenuItem = anyOverrides = false;

                        if (bInitializeAsQuantity)
                        {
                            for (int ci = SelectedBlock.Left; ci <= SelectedBlock.Right; ci++)
                            {
                                DevExpress.Utils.AppearanceObject cellAppear = getCellStyle(GetColumnByVisibleIndex(ci), node);
                                if (cellAppear == null)
                                    continue;

                                if ("bomNormal" == cellAppear.Name.ToString())
                                {
                                    hasNormalProperty = true;
                                    if (bCanOverride)
                                        bHasOnlyOverridesProp = true;

                                    if (!bomItemCookie.Overrides)
                                        bNeedsDeleteOverrideMenuItem = false;
                                }
                                else if ("bomPropertiesOverrideReadOnly" == cellAppear.Name.ToString())
                                {
                                    hasOverridenProperty = true;
                                    bNeedsDeleteOverrideMenuItem = bCanOverride = bReadOnlyState = false;
                                }
                                else if ("bomReadOnly" == cellAppear.Name.ToString())
                                {
                                    hasNormalProperty = true; 
                                    if (!bomItemCookie.Overrides)
                                        bNeedsDeleteOverrideMenuItem = bCanOverride = bReadOnlyState = false; // readonly columns, no delete override menu item
                                }
                                else if ("bomPropertiesOverride" == cellAppear.Name.ToString())
                                    hasOverridenProperty = true;

                                // Once both conditions hold, the remaining columns can't change
                                // the result for this row, so the scan stops early.
                                if (bReadOnlyState && bHasOnlyOverridesProp)
                                    break;
                            }
                        }
                    }

                    // A mix of normal and overridden properties cancels hasLockedItem, so the
                    // image and pressed states below reflect the properties instead.
                    if (hasNormalProperty && hasOverridenProperty)
                        hasLockedItem = false;

                    m_GBOMForm.rhcmDeleteOverrides.Visibility = bNeedsDeleteOverrideMenuItem ? BarItemVisibility.Always : BarItemVisibility.Never;
                    m_GBOMForm.rhcmCreateOverrides.Visibility = BarItemVisibility.Never;

                    m_GBOMForm.rhcmCreateOverrideProperty.ImageIndex = (!hasLockedItem && hasOverridenProperty) ? 47 : -1;
                    m_GBOMForm.rhcmCreateOverrideProperty.Down = !(hasLockedItem || hasNormalProperty);

                    m_GBOMForm.rhcmDeleteOverrideProperty.ImageIndex = (!hasLockedItem && hasNormalProperty) ? 47 : -1;
                    m_GBOMForm.rhcmDeleteOverrideProperty.Down = !(hasLockedItem || hasOverridenProperty);

                    m_GBOMForm.rhcmCreateOverrideProperty.Visibility = bInitializeAsQuantity ? BarItemVisibility.Always : BarItemVisibility.Never;
                    m_GBOMForm.rhcmDeleteOverrideProperty.Visibility = bInitializeAsQuantity ? BarItemVisibility.Always : BarItemVisibility.Never;
                    if (bInitializeAsQuantity)
                    {
                        m_GBOMForm.rhcmCreateOverrideProperty.Enabled = anyOverrides || bNeedsDeleteOverrideMenuItem;
                        m_GBOMForm.rhcmDeleteOverrideProperty.Enabled = anyOverrides || bNeedsDeleteOverrideMenuItem;
                    }

                    if (hit.HitInfoType == HitInfoType.RowIndicator)
                    {
                        if (!BOMTreeTools.isDisabledRowStyle(itemCookie))
                        {
                            m_GBOMForm.rowHeaderContextMenu.ShowPopup(Control.MousePosition);
                            m_GBOMForm.updateRenumberButton();
                            m_GBOMForm.updateOpenButton(false);
                        }
                    }
                    else if (hit.HitInfoType == HitInfoType.Cell)
                    {
                        // Total Quantity with a single column shows the quantity menu. The static
                        // count becomes 0 if no cell is static, 1 if all are, and 2 if mixed; for
                        // example, 2 static out of 3 gives 2, and 2 selects the image on both
                        // items.
                        if (BOMTreeTools.relatedColumnName(hit.Column, "Total Quantity") && (SelectedBlock.Left == SelectedBlock.Right))
                        {
                            int staticCellCount = 0;
                            for (int ci = 0; ci < visibleWantedNodes.Length; ci++)
                            {
                                DevExpress.Utils.AppearanceObject cellAppear = getCellStyle(hit.Column, GetNodeByVisibleIndex(visibleWantedNodes[ci]));
                                if (cellAppear != null && cellAppear.Name.ToString().StartsWith("bomStatic"))
                                    staticCellCount++;
                            }
                            if (staticCellCount > 0)
                                staticCellCount = staticCellCount == SelectedNodesCount ? 1 : 2;

                            m_GBOMForm.bomQecmStaticQuantity.ImageIndex = (staticCellCount == 2) ? 47 : -1;
                            m_GBOMForm.bomQecmStaticQuantity.Down = staticCellCount > 0;
                            m_GBOMForm.bomQecmStaticQuantity.Visibility = itemCookie.Overrides == false ? BarItemVisibility.Always : BarItemVisibility.Never;

                            m_GBOMForm.bomQecmCalculateQuantity.ImageIndex = (staticCellCount == 2) ? 47 : -1;
                            m_GBOMForm.bomQecmCalculateQuantity.Down = staticCellCount == 0;
                            m_GBOMForm.bomQecmCalculateQuantity.Visibility = itemCookie.Overrides == false ? BarItemVisibility.Always : BarItemVisibility.Never;

                            m_GBOMForm.qtyEditContextMenu.ShowPopup(Control.MousePosition);
                        }
                        else if ((getSchemeIdIndex() > 0) && (hit.Column.FieldName == "Item Order") && (SelectedBlock.Left == SelectedBlock.Right))
                        {
                            m_GBOMForm.updateRenumberButton();

                            m_itemCellState = 0;
                            for (int ci = 0; ci < visibleWantedNodes.Length; ci++)
                            {
                                if (BOMTreeTools.isLockedStyle(getCellStyle(hit.Column, GetNodeByVisibleIndex(visibleWantedNodes[ci]))))
                                    m_itemCellState++;
                            }
                            if (m_itemCellState > 0)
                                m_itemCellState = m_itemCellState == SelectedNodesCount ? 1 : 2;

                            m_GBOMForm.bomIccmLock.ImageIndex = (m_itemCellState == 2) ? 47 : -1;
                            m_GBOMForm.bomIccmLock.Down = m_itemCellState > 0;

                            m_GBOMForm.itemCellContextMenu.ShowPopup(Control.MousePosition);
                        }
                        else if ((hit.Column.FieldName == "Thumbnail") && (SelectedBlock.Left == SelectedBlock.Right))
                        {
                            m_GBOMForm.itemIconContextMenu.ShowPopup(Control.MousePosition);
                        }
                        else
                            m_GBOMForm.gridCellContextMenu.ShowPopup(Control.MousePosition);

                        m_GBOMForm.updateOpenButton(BOMTreeTools.isDisabledRowStyle(itemCookie));
                    }
                    else if (hit.HitInfoType == HitInfoType.SelectImage)
                    {
                        // The select-image menu appears only for a node that is part of the
                        // selection and not disabled.
                        if ((SelectedBlock.NodeIDs.Contains<int>(hit.Node.Id)) && (!BOMTreeTools.isDisabledRowStyle(itemCookie)))
                        {
                            m_GBOMForm.itemIconContextMenu.ShowPopup(Control.MousePosition);
                            m_GBOMForm.updateOpenButton(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the lock on the selected rows' Item Order cells. If all were locked (state 1)
        /// they are unlocked; otherwise they are locked. Rows already in the target state are
        /// skipped. When the handler accepts, the cell's style name is mapped to its locked or
        /// unlocked counterpart in the node's cookie, so a repaint shows the new state without
        /// reloading.
        /// </summary>
        public void lockSelectedItems()
        {
            bool bLock = m_itemCellState != 1;

            int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();
            for (int ri = 0; ri < visibleWantedNodes.Length; ri++)
            {
                TreeListNode node = GetNodeByVisibleIndex(visibleWantedNodes[ri]);
                DevExpress.Utils.AppearanceObject cellAppear = getCellStyle(Columns["Item Order"], node);

                if (BOMTreeTools.isLockedStyle(cellAppear) == bLock)
                    continue;

                int[] aPath = ItemToPath(node);
                if (m_GBOMForm.bomMessageHandler.LockDetailId(m_schemeIdIndex, aPath, bLock ? 1 : 0))
                {
                    string newState;
                    if (bLock)
                    {
                        if ("bomWarning" == cellAppear.Name.ToString())
                            newState = "bomLockedDuplicate";
                        else if ("bomOverriden" == cellAppear.Name.ToString())
                            newState = "bomOverridenLocked";
                        else if ("bomOverridenDuplicate" == cellAppear.Name.ToString())
                            newState = "bomOverridenLockedDuplicate";
                        else
                            newState = "bomLocked";
                    }
                    else
                    {
                        if ("bomOverridenLockedDuplicate" == cellAppear.Name.ToString())
                            newState = "bomOverridenDuplicate";
                        else if ("bomOverridenLocked" == cellAppear.Name.ToString())
                            newState = "bomOverriden";
                        else if ("bomLockedDuplicate" == cellAppear.Name.ToString())
                            newState = "bomWarning";
                        else
                            newState = "bomNormal";
                    }

                    ((BomItemCookie)node.Tag).CellStates[Columns["Item Order"].FieldName] = newState;
                }
            }

            InvalidateBlock();
        }

        /// <summary>
        /// Returns false for scheme 0 or an empty tree. With zero or one selected row the whole
        /// level is renumbered, so it returns true; otherwise the handler decides from the selected
        /// paths.
        /// </summary>
        public bool canRenumber()
        {
            if (getSchemeIdIndex() == 0)
                return false;

            if (Nodes.Count < 1)
                return false;

            int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();
            if (visibleWantedNodes.Length <= 1)
                return true;

            int[][] aPaths = new int[visibleWantedNodes.Length][];
            for (int ri = 0; ri < visibleWantedNodes.Length; ri++)
            {
                TreeListNode node = GetNodeByVisibleIndex(visibleWantedNodes[ri]);
                aPaths[ri] = ItemToPath(node);
            }

            return m_GBOMForm.bomMessageHandler.CanRenumber(getSchemeIdIndex(), aPaths);
        }

        /// <summary>
        /// Renumbers item orders. The highest-level selected node sets the scope: at root level
        /// every root is a candidate, otherwise the selected rows are. The candidate with the
        /// smallest Item Order goes to PrepareRenumber, which may cancel. The top group and one
        /// group per parent of nested items go to RenumberItems in parallel arrays, with index 0
        /// for the top group.
        /// </summary>
        public void doRenumber()
        {
            if (Nodes.Count == 0)
                return;

            int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();
            bool bAllRows = (visibleWantedNodes.Length <= 1);
            TreeListNode lastNode = HighestLevelNodeInSelection();
            TreeListNode nextNode = lastNode.ParentNode;

            List<TreeListNode> topItems = new List<TreeListNode>();
            // At root level all roots become candidates, even when only some are selected; the
            // candidate filter below then keeps the selected ones at that level.
            if (nextNode == null)
                topItems.AddRange(Nodes);
            else
            {
                for (int j = 0; j < visibleWantedNodes.Length; j++)
                {
                    topItems.Add(GetNodeByVisibleIndex(visibleWantedNodes[j]));
                }
            }

            int beginIndex = 0;
            string beginItem = "";
            // find the smallest item order...
            // If we're using the selection as the topItems set, then be sure to 
            // select an item within the selection.
            for (int j = 0; j < topItems.Count; j++)
            {
                TreeListNode node = topItems[j];
                int visibleRowIdx = GetVisibleIndexByNode(node);
                bool bIsNodeSelected = SelectedBlock.BetweenNodes(visibleRowIdx);
                if (!(bAllRows || ((node.Level == lastNode.Level) && bIsNodeSelected)))
                    continue;

                string itemStr = node.GetValue(Columns["Item Order"]).ToString();
                if (beginItem == "")
                {
                    beginItem = itemStr;
                    beginIndex = j;
                }
                else if (m_GBOMForm.bomMessageHandler.CompareValues(getSchemeIdIndex(), itemStr, beginItem, "Item Order") < 0)
                {
                    beginItem = itemStr;
                    beginIndex = j;
                }
            }

            lastNode = topItems[beginIndex];
            int[] aFirstNodePath = ItemToPath(lastNode);

            string firstItem = string.Empty;
            bool bDuplicatesAllowed = false;
            bool bNumbersMustChange = false;
            int formatType = 0;
            if (m_GBOMForm.bomMessageHandler.PrepareRenumber(m_schemeIdIndex, bAllRows, aFirstNodePath, Handle, out bDuplicatesAllowed, out firstItem, out formatType, out bNumbersMustChange) == 0)
                return;

            // When duplicates are allowed, a partial selection widens to every root node.
            if (!bAllRows && bDuplicatesAllowed)
            {
                bAllRows = true;
                topItems.Clear();
                topItems.AddRange(Nodes);
                nextNode = null;
            }

            // Retrieve indices for renumbering all top level nodes in selection
            List<TreeListNode> lockedTopItem;
            int[] indicesToRenumber = null;
            int[] itemIdsToRenumber = null;
            bool anyLocked = false;
            IndicesToRenumber(topItems, bAllRows, lastNode.Level, out indicesToRenumber, out itemIdsToRenumber, out anyLocked, out lockedTopItem);

            List<TreeListNode> itemsWithChildren = new List<TreeListNode>();
            // When all rows are renumbered and numbers must change, every node with children is
            // taken in collector order, stopping at a null or on returning to the first node.
            // Otherwise only the expanded descendants of the candidates are taken.
            if (bAllRows && bNumbersMustChange)
            {
                FindNodeCollector operation = new FindNodeCollector(m_GBOMForm);
                NodesIterator.DoOperation(operation);
                TreeListNode firstNode = operation.Nodes[0];
                TreeListNode nextChild = firstNode;
                do
                {
                    if (nextChild.HasChildren)
                        itemsWithChildren.Add(nextChild);
                    nextChild = operation.NextNode(nextChild);
                    if (nextChild == null)
                        break;
                } while (nextChild != firstNode);
            }
            else
                itemsWithChildren = ExpandedSubNodes(lockedTopItem);

            // One slot for the top group plus one for each parent whose children are renumbered.
            int acount = itemsWithChildren.Count + 1;
            int[][] parentPaths = new int[acount][];
            int[][] indices = new int[acount][];
            int[][] itemIds = new int[acount][];
            string[] newBeginItem = new string[acount];
            string[] newFormatType = new string[acount];
            int[] newBeginIndices = new int[acount];

            bool localIndicesUseRootValues = false;
            // ItemToPath(null) returns an empty array, which addresses the root level.
            parentPaths[0] = ItemToPath(nextNode);
            indices[0] = indicesToRenumber;
            itemIds[0] = itemIdsToRenumber;
            newBeginItem[0] = firstItem;
            newFormatType[0] = formatType.ToString();
            newBeginIndices[0] = anyLocked ? 1 : 0;
            localIndicesUseRootValues |= anyLocked;

            for (int i = 0; i < itemsWithChildren.Count; ++i)
            {
                List<TreeListNode> subNodes = new List<TreeListNode>();
                subNodes.AddRange(itemsWithChildren[i].Nodes);

                int[] subIndicesToRenumber = null;
                int[] subItemIdsToRenumber = null;
                bool subAnyLocked = false;
                List<TreeListNode> lockedSubItem;
                IndicesToRenumber(subNodes, bAllRows, itemsWithChildren[i].Level + 1, out subIndicesToRenumber, out subItemIdsToRenumber, out subAnyLocked, out lockedSubItem);

                int arrIdx = i + 1;
                parentPaths[arrIdx] = ItemToPath(itemsWithChildren[i]);
                indices[arrIdx] = subIndicesToRenumber;
                itemIds[arrIdx] = subItemIdsToRenumber;
                // Child groups restart at "1" with format "1" unless the numbers must change, in
                // which case they reuse the first item and format.
                newBeginItem[arrIdx] = (bNumbersMustChange ? firstItem : "1");
                newFormatType[arrIdx] = (bNumbersMustChange ? formatType.ToString() : "1");
                // The first group that has a locked item gets begin index 1, and later groups with
                // locked items get 0. For example, a top group with a lock gives [1, 0, ...] when
                // a child group also has one.
                newBeginIndices[arrIdx] = subAnyLocked ? (localIndicesUseRootValues ? 0 : 1) : 0;
                localIndicesUseRootValues |= subAnyLocked;
            }

            m_GBOMForm.bomMessageHandler.RenumberItems(m_schemeIdIndex, parentPaths, indices, itemIds, bDuplicatesAllowed, newBeginItem, newFormatType, newBeginIndices);

        }

        /// <summary>
        /// Returns the selected node with the smallest Level, the first in visible order on ties.
        /// With at most one selected row it returns the first root instead; with no roots it
        /// returns null.
        /// </summary>
        private TreeListNode HighestLevelNodeInSelection()
        {
            if (Nodes.Count < 1)
                return null;

            int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();
            if (visibleWantedNodes.Length <= 1)
                return Nodes[0];

            int topIdx = 0;
            int topLevel = 10000;
            for (int i = 0; i < visibleWantedNodes.Length; i++)
            {
                TreeListNode node = GetNodeByVisibleIndex(visibleWantedNodes[i]);
                if (node.Level < topLevel)
                {
                    topLevel = node.Level;
                    topIdx = i;
                }
            }

            return GetNodeByVisibleIndex(visibleWantedNodes[topIdx]);

        }

        /// <summary>
        /// Collects expanded nodes and, recursively, their expanded descendants in pre-order;
        /// collapsed subtrees are skipped entirely.
        /// </summary>
        private List<TreeListNode> ExpandedSubNodes(IEnumerable<TreeListNode> nodes)
        {
            List<TreeListNode> subNodes = new List<TreeListNode>();
            IEnumerable<TreeListNode> expandedNodes = nodes.Where(n => n.Expanded);

            foreach (TreeListNode expandedNode in expandedNodes)
            {
                subNodes.Add(expandedNode);
                subNodes.AddRange(ExpandedSubNodes(expandedNode.Nodes));
            }

            return subNodes;
        }

        /// <summary>
        /// Takes every node when allRows is set, and otherwise the selected nodes at nodeLevel.
        /// Every candidate goes into subNodes, but locked ones only set anyLocked and are not
        /// renumbered. The others contribute their zero-based item order and item id, and the
        /// arrays are trimmed to the count kept; for example, 4 candidates with one locked give
        /// arrays of 3.
        /// </summary>
        private void IndicesToRenumber(List<TreeListNode> nodes, bool allRows, int nodeLevel, out int[] indicesToRenumber, out int[] itemIdsToRenumber, out bool anyLocked, out List<TreeListNode> subNodes)
        {
            anyLocked = false;
            int j = 0;
            int[] indices = new int[nodes.Count];
            int[] itemIds = new int[nodes.Count];
            subNodes = new List<TreeListNode>();

            for (int i = 0; i < nodes.Count; i++)
            {
                int visibleRowIdx = GetVisibleIndexByNode(nodes[i]);
                bool bIsNodeSelected = SelectedBlock.BetweenNodes(visibleRowIdx);

                if (!(allRows || ((nodes[i].Level == nodeLevel) && bIsNodeSelected)))
                    continue;

                subNodes.Add(nodes[i]);
                DevExpress.Utils.AppearanceObject cellAppear = getCellStyle(Columns["Item Order"], nodes[i]);
                if (BOMTreeTools.isLockedStyle(cellAppear))
                {
                    anyLocked = true; // this should ensure the next Item Order that will be set is based on this item order
                    continue;
                }

                int bomIndex = BOMTreeTools.getItemOrder(nodes[i]);
                indices[j] = bomIndex-1;
                int itemId = BOMTreeTools.getItemId(nodes[i]);
                itemIds[j] = itemId;

                j++;
            }

            indicesToRenumber = new int[j];
            Array.Copy(indices, 0, indicesToRenumber, 0, j);

            itemIdsToRenumber = new int[j];
            Array.Copy(itemIds, 0, itemIdsToRenumber, 0, j);
        }

        /// <summary>
        /// For every Total Quantity-related column in the block, adds an override with an empty
        /// value to each selected row, and returns true if any call reported one was added.
        /// </summary>
        public bool CalculateSelectedQties()
        {
            bool bTemporaryOverridesAdded = false;
            int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();
            for (int ci = SelectedBlock.Left; ci <= SelectedBlock.Right; ci++)
            {
                TreeListColumn col = GetColumnByVisibleIndex(ci);
                if (!BOMTreeTools.relatedColumnName(col, "Total Quantity"))
                    continue;

                for (int ri = 0; ri < visibleWantedNodes.Length; ri++)
                {
                    TreeListNode node = GetNodeByVisibleIndex(visibleWantedNodes[ri]);
                    int[] aPath = ItemToPath(node);
                    bTemporaryOverridesAdded |= m_GBOMForm.bomMessageHandler.AddBOMOverride(getSchemeIdIndex(), aPath, col.FieldName, String.Empty, 0, aPath);
                }
            }

            return bTemporaryOverridesAdded;
        }

        /// <summary>
        /// Like CalculateSelectedQties, but each override stores the cell's current displayed
        /// value.
        /// </summary>
        public bool StaticSelectedQties()
        {
            bool bOverridesAdded = false;
            int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();
            for (int ci = SelectedBlock.Left; ci <= SelectedBlock.Right; ci++)
            {
                TreeListColumn col = GetColumnByVisibleIndex(ci);
                if (!BOMTreeTools.relatedColumnName(col, "Total Quantity"))
                    continue;

                for (int ri = 0; ri < visibleWantedNodes.Length; ri++)
                {
                    TreeListNode node = GetNodeByVisibleIndex(visibleWantedNodes[ri]);
                    int[] aPath = ItemToPath(node);
                    string addOverrideStr = GetRowCellValue(node, col);
                    bOverridesAdded |= m_GBOMForm.bomMessageHandler.AddBOMOverride(getSchemeIdIndex(), aPath, col.FieldName, addOverrideStr, 0, aPath);
                }
            }

            return bOverridesAdded;
        }

        /// <summary>
        /// Clears sorting while keeping the order now on screen. The current root order is
        /// captured, sorting is cleared, and each node is moved to the end in captured order, which
        /// rebuilds it; for example, a captured [C,A,B] is rebuilt as C, then A, then B. Only root
        /// nodes are reordered.
        /// </summary>
        public void clearSortLeaveOrder()
        {
            if (SortedColumnCount > 0)
            {
                TreeListNode[] origNodeArr = Nodes.ToArray();
                clearSort(this, null);
                foreach (TreeListNode node in origNodeArr)
                    SetNodeIndex(node, origNodeArr.Length);
            }
        }

        /// <summary>
        /// Marks a pending sort change so LayoutUpdated fits the columns once the cleared sort is
        /// laid out.
        /// </summary>
        public void clearSort(object sender, EventArgs e)
        {
            if (m_GBOMForm.bestFitAllColumns)
                SetFlag(Flags.columnSortOrderChanged);

            ClearSorting();
        }

        /// <summary>
        /// A double-click on a cell or button opens the editor, except while a Ctrl drag is in
        /// progress.
        /// </summary>
        public void OnGridDoubleClick(object sender, MouseEventArgs e)
        {
            if (IsFlagOn(Flags.ctrlDrag))
                return;

            TreeListHitInfo hit = this.CalcHitInfo(new Point(e.X, e.Y));

            if ((hit.HitInfoType == HitInfoType.Cell) || (hit.HitInfoType == HitInfoType.Button))
            {
                OptionsBehavior.Editable = true;
                ShowEditor();
                DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e).Handled = true; 
            }
        }

        /// <summary>
        /// Allows a node drag only after a row-header press, only when the block spans every
        /// visible column, and only when all selected rows share the same level and parent.
        /// </summary>
        public void beforeDragNode(object sender, BeforeDragNodeEventArgs e)
        {
            if (!IsFlagOn(Flags.rowDrag))
            {
                e.CanDrag = false;
                return;
            }

            if (m_block.Left != 0 || m_block.Right != VisibleColumns.Count - 1)
            {
                e.CanDrag = false;
                return;
            }

            int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();
            if (visibleWantedNodes.Length <= 1)
                return;

            for (int i = 1; i < visibleWantedNodes.Length; i++)
            {
                TreeListNode n1 = GetNodeByVisibleIndex(visibleWantedNodes[i - 1]);
                TreeListNode n2 = GetNodeByVisibleIndex(visibleWantedNodes[i]);
                if (n1 == null || n2 == null || n1.Level != n2.Level || n1.ParentNode != n2.ParentNode)
                {
                    e.CanDrag = false;
                    return;
                }
            }
        }

        TreeListNode GetDragNode(IDataObject data)
        {
            return data.GetData(typeof(TreeListNode)) as TreeListNode;
        }

        /// <summary>
        /// Moving is allowed only onto a node with the same level and parent as the dragged node.
        /// </summary>
        public DragDropEffects GetDragDropEffect(TreeListNode dragNode)
        {
            TreeListHitInfo hit = this.CalcHitInfo(this.PointToClient(Control.MousePosition));
            TreeListNode dropNode = hit.Node;

            if (dragNode != null && dropNode != null && dragNode.Level == dropNode.Level && dragNode.ParentNode == dropNode.ParentNode)
                return DragDropEffects.Move;

            return DragDropEffects.None;
        }

        public void dragOver(object sender, DragEventArgs e)
        {
            e.Effect = GetDragDropEffect(GetDragNode(e.Data));
        }

        /// <summary>
        /// Reorders the selected sibling rows around the drop node. Sorting is cleared first so
        /// node indexes reflect what is shown. If every selected row lies above the target, they
        /// are placed from the last upward; for example, rows at 1 and 2 dropped at 5 get 5, then
        /// 4. Otherwise rows above the target move to its index, and rows below take consecutive
        /// indexes from it.
        /// </summary>
        public void dragDrop(object sender, DragEventArgs e)
        {
            clearSortLeaveOrder();
            int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();
            if (visibleWantedNodes.Length == 0)
                return;

            Point p = this.PointToClient(new Point(e.X, e.Y));
            TreeListNode dropNode = this.CalcHitInfo(p).Node;
            int dropNodeIndex = GetNodeIndex(dropNode);
            bool bMoveToTop = true;
            for (int i = 0; i < visibleWantedNodes.Length; i++)
            {
                TreeListNode origNode = GetNodeByVisibleIndex(visibleWantedNodes[i]);
                if (GetNodeIndex(origNode) >= dropNodeIndex)
                {
                    bMoveToTop = false;
                    break;
                }
            }

            if (!bMoveToTop)
            {
                for (int i = 0; i < visibleWantedNodes.Length; i++)
                {
                    TreeListNode origNode = GetNodeByVisibleIndex(visibleWantedNodes[i]);
                    int origNodeIndex = GetNodeIndex(origNode);
                    if (dropNodeIndex > origNodeIndex)
                    {
                        SetNodeIndex(origNode, dropNodeIndex);
                    }
                    else if (dropNodeIndex < origNodeIndex)
                    {
                        SetNodeIndex(origNode, dropNodeIndex++);
                    }
                }
            }
            else
            {
                for (int i = visibleWantedNodes.Length - 1; i >= 0; i--)
                {
                    TreeListNode origNode = GetNodeByVisibleIndex(visibleWantedNodes[i]);
                    SetNodeIndex(origNode, dropNodeIndex--);
                }
            }

            // For schemes above 0, the new order is sent to the handler, the BOM is refreshed, and
            // focus goes back to the first selected row's old index.
            if (getSchemeIdIndex() > 0)
            {
                // Save our focus row ID before doing the reorder for updated mode
                int origIndex = visibleWantedNodes[0];
                reorderScheme(dropNode.ParentNode);
                m_GBOMForm.RefreshBOM(true);
                m_GBOMForm.MarkTabForRefresh(getSchemeIdIndex(), false);
                RestoreFocusedNode(origIndex);
            }

            UnsetFlag(Flags.rowDrag);
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Sends the new sibling order to the handler. Both arrays are indexed by each child's old
        /// item order minus one; for example, children now ordered with item orders [2,1,3] give
        /// newIndex [1,0,2]. Item orders must run 1..count, or the array write goes out of range.
        /// </summary>
        void reorderScheme(TreeListNode parentNode)
        {
            if (getSchemeIdIndex() > 0)
            {
                TreeListNodes nodes = parentNode == null ? Nodes : parentNode.Nodes;
                if (nodes != null && nodes.Count > 0)
                {
                    int count = nodes.Count;
                    uint[] newIndex = new uint[count];
                    uint[] itemId = new uint[count];
                    for (int i = 0; i < count; i++)
                    {
                        int visualIndex = BOMTreeTools.getItemOrder(nodes[i]);
                        int childItemId = BOMTreeTools.getItemId(nodes[i]);

                        newIndex[visualIndex - 1] = (uint)i;
                        itemId[visualIndex - 1] = (uint)childItemId;
                    }

                    int[] parentPath = ItemToPath(parentNode);
                    m_GBOMForm.bomMessageHandler.ReorderItem(m_schemeIdIndex, parentPath, newIndex, itemId);
                }
            }
        }

        /// <summary>
        /// Records that an editor was hidden, so the next focus change may move the block to the
        /// control's focused cell.
        /// </summary>
        public void hiddenEditor(object sender, EventArgs e)
        {
            SetFlag(Flags.hiddenEditor);
        }

        public void InvalidateBlock()
        {
            // Invalidates every node, not just the block, so the old and new outlines are both
            // redrawn.
            this.InvalidateNodes();
        }

        #region GRID CELL THINGS
        /// <summary>
        /// False when the cell resolves to no node or column, when there is no style, or when the
        /// style is read-only, locked or disabled.
        /// </summary>
        protected bool CellIsNotReadOnly(GridCell cell)
        {
            TreeListNode node = GetNodeByVisibleIndex(cell.Row);
            TreeListColumn column = GetColumnByVisibleIndex(cell.Column);
            if (node == null || column == null)
                return false;

            DevExpress.Utils.AppearanceObject columnStyle = getCellStyle(column, node);
            if (columnStyle == null)
                return false;

            if (BOMTreeTools.isReadOnlyStyle(columnStyle) || BOMTreeTools.isLockedStyle(columnStyle) || columnStyle.Name.ToString() == "bomDisabled")
                return false;

            return true;
        }
        #endregion

        #region GRID SCROLLING
        /// <summary>
        /// Keeps one extra row or column visible beyond the moving edge, in the direction of the
        /// drag.
        /// </summary>
        private void ScrollGrid(int rowPrevious, int colPrevious, int rowCurrent, int colCurrent)
        {
            if (rowPrevious < rowCurrent)
            {
                if (rowCurrent < VisibleNodesCount - 1)
                    MakeNodeVisible(GetNodeByVisibleIndex(rowCurrent + 1));
            }
            else if (rowPrevious > rowCurrent)
            {
                if (rowCurrent > 0)
                    MakeNodeVisible(GetNodeByVisibleIndex(rowCurrent - 1));
            }

            if (colPrevious < colCurrent)
            {
                if (colCurrent < VisibleColumns.Count - 1)
                    ScrollToColumn(colCurrent + 1);
            }
            else if (colPrevious > colCurrent)
            {
                if (colCurrent > 0)
                    ScrollToColumn(colCurrent - 1);
            }
        }

        /// <summary>
        /// Brings a whole column into view. The column's left edge is the sum of the widths of the
        /// visible columns before it. If the column already fits in the view, nothing changes.
        /// Otherwise the left-aligned or right-aligned position nearer the current scroll is chosen
        /// and clamped at 0. For example, widths of 100, a 250-pixel view and column 3 at LeftCoord
        /// 0 give 300 or 150, so 150.
        /// </summary>
        public void ScrollToColumn(int visibleColIdx)
        {
            // need extra consideration in order to scroll the grid to show the entire cell heading.
            if (visibleColIdx < 0 || visibleColIdx >= VisibleColumns.Count)
                return;

            // columns to the left of destination column
            int prevColHiddenWidth = 0;
            for (int i = 0; i < visibleColIdx; i++)
                prevColHiddenWidth += VisibleColumns[i].Width;
            
            // need column we are scrolling to.
            int colTheoreticalWidth = prevColHiddenWidth + VisibleColumns[visibleColIdx].Width;

            // grid's view width.
            int viewWidth = ViewInfo.ViewRects.ColumnPanelWidth;

            if ((prevColHiddenWidth >= LeftCoord) && (colTheoreticalWidth <= LeftCoord + viewWidth))
                return;     // the entire column heading is viewable.

            // column contents to left of column header, and left column edge
            int xAlignLeft = prevColHiddenWidth;

            // column contents to right of column header, and right column edge.
            int xAlignRight = xAlignLeft - (viewWidth - VisibleColumns[visibleColIdx].Width);

            int newLeftCoordinate;
            if (Math.Abs(xAlignLeft - LeftCoord) < Math.Abs(xAlignRight - LeftCoord))
                newLeftCoordinate = xAlignLeft;
            else
                newLeftCoordinate = xAlignRight;

            if (newLeftCoordinate < 0)
                newLeftCoordinate = 0;

            LeftCoord = newLeftCoordinate;
        }

        /// <summary>
        /// Steps to the next or previous cell in row order, wrapping at the end of a row and at the
        /// ends of the grid. Only CellEnd is set; the key handler then moves the anchor to it.
        /// </summary>
        private void ShowNextCell(bool bDirectionDown)
        {
            int rowIdx = GetVisibleIndexByNode(NodeWithFocus);
            int colIdx = m_block.CellStart.Column;
            if (bDirectionDown)
            {
                colIdx++;
                if (colIdx >= VisibleColumns.Count)
                {
                    colIdx = 0;
                    rowIdx++;
                    if (rowIdx >= VisibleNodesCount)
                        rowIdx = 0;
                }
            }
            else
            {
                colIdx--;
                if (colIdx < 0)
                {
                    colIdx = VisibleColumns.Count - 1;
                    rowIdx--;
                    if (rowIdx < 0)
                        rowIdx = VisibleNodesCount - 1;
                }
            }

            GridCell newCell = new GridCell(rowIdx, colIdx);
            m_block.CellEnd = newCell;
        }

        protected override bool Sort(TreeListNodes nodes, bool makeFocusedNodeVisible, bool recursive)
        {
            // Always asks the base sort to keep the focused node visible, whatever the caller
            // passed.
            return base.Sort(nodes, true, recursive);
        }

        #endregion

        /// <summary>
        /// Looks up a cell's appearance through the style name stored in the node cookie for the
        /// column. A "row" entry, a comma list, overrides it: each name not starting with
        /// bomZeroQty replaces the result, so the last such name wins. For example,
        /// "bomDisabled,bomZeroQty" gives the bomDisabled style.
        /// </summary>
        public DevExpress.Utils.AppearanceObject getCellStyle(TreeListColumn col, TreeListNode node)
        {
            if (node.Tag == null)           // the tag is null if the BomItemCookie can't be created
                return null;

            BomItemCookie itemCookie = node.Tag as BomItemCookie;

            DevExpress.Utils.AppearanceObject cellAppear = null;
            if (itemCookie.CellStates.Contains(col.FieldName))
                cellAppear = m_GBOMForm.bomNodeAppearanceObjects[itemCookie.CellStates[col.FieldName].ToString()] as DevExpress.Utils.AppearanceObject;

            string rowState = "row";
            if (itemCookie.CellStates.Contains(rowState))
            {
                List<string> list = itemCookie.CellStates[rowState].ToString().Split(',').ToList();
                foreach (string stateName in list)
                {
                    if (!stateName.StartsWith("bomZeroQty"))
                    {
                        cellAppear = m_GBOMForm.bomNodeAppearanceObjects[stateName] as DevExpress.Utils.AppearanceObject;
                    }
                }
            }
            return cellAppear;
        }

        public bool FocusedCellEditable()
        {
            if (NodeWithFocus == null || FocusedColumn == null)
                return false;

            GridCell cell = new GridCell(GetVisibleIndexByNode(NodeWithFocus), FocusedColumn.VisibleIndex);
            return CellIsNotReadOnly(cell);
        }

        /// <summary>
        /// When the view is enabled for this scheme, reports each selected node that still exists,
        /// in insertion order; disabled rows are skipped in model-data view. A parent path is sent
        /// only in model-data view on scheme 1. EndBuildSelection is called in every case, even
        /// with nothing reported.
        /// </summary>
        public void BuildSelection()
        {
            if (m_GBOMForm.bomMessageHandler.IsBOMViewEnabled(m_schemeIdIndex))
            {
                int[] wantedNodes = SelectedBlock.NodeIDs;
                for (int i = 0; i < wantedNodes.Length; i++)
                {
                    TreeListNode node = FindNodeByID(wantedNodes[i]);
                    if (node != null)
                    {
                        if (m_viewInShowModelData <= 0 || (!BOMTreeTools.isDisabledRowStyle(node.Tag as BomItemCookie)))
                        {
                            int[] aBOMPath = ItemToPath(node);
                            if (m_viewInShowModelData > 0 && m_schemeIdIndex == 1)
                            {
                                int[] parentidx = GetParentPath(node);
                                m_GBOMForm.bomMessageHandler.BuildSelection(getSchemeIdIndex(), aBOMPath, parentidx);
                            }
                            else
                            {
                                int[] parentidx = new int[0] ;
                                m_GBOMForm.bomMessageHandler.BuildSelection(getSchemeIdIndex(), aBOMPath, parentidx);
                            }
                                
                        }
                    }
                }
            }

            m_GBOMForm.bomMessageHandler.EndBuildSelection();
        }

        public void ClearSelection()
        {
            // A default cell resolves no row, so the new block holds no rows and columns -1.
            m_block = new Block(this, new GridCell());
            InvalidateBlock();
        }

        /// <summary>
        /// Called once per item in sequence. The first call starts a new full-width block; later
        /// calls toggle their row in with SingleRow, which moves the anchor to each newly added
        /// row. The last call syncs focus and repaints.
        /// </summary>
        public void Highlight(TreeListNode theItem, bool bFirst, bool bLast)
        {
            if (bFirst)
            {
                m_block = new Block(this, theItem);
            }
            else
            {
                m_block.SingleRow(theItem, 0, VisibleColumns.Count - 1);
            }

            if (bLast)
            {
                ChangeFocusedCell();
                InvalidateBlock();
            }
        }

        /// <summary>
        /// Builds the path from the root as zero-based item orders; for example, root item 3 and
        /// its child item 2 give [2,1]. In model-data view, climbing stops at the first disabled
        /// row, so the path is shorter. A null node gives an empty array.
        /// </summary>
        public int[] ItemToPath(TreeListNode theItem)
        {
            List<int> i = new List<int>(10);
            while (theItem != null)
            {
                if (m_viewInShowModelData > 0 && BOMTreeTools.isDisabledRowStyle(theItem.Tag as BomItemCookie))
                    break;
                i.Insert(0, BOMTreeTools.getItemOrder(theItem) - 1);
                theItem = theItem.ParentNode;
            }

            int[] index = new int[i.Count];
            if (i.Count > 0)
                i.CopyTo(index);
            return index;
        }

        /// <summary>
        /// Same as ItemToPath but never stops at disabled rows.
        /// </summary>
        public int[] ItemToPathFull(TreeListNode theItem)
        {
            List<int> i = new List<int>(10);
            while (theItem != null)
            {
                i.Insert(0, BOMTreeTools.getItemOrder(theItem) - 1);
                theItem = theItem.ParentNode;
            }

            int[] index = new int[i.Count];
            if (i.Count > 0)
                i.CopyTo(index);
            return index;
        }

        /// <summary>
        /// Path of the node's parent; a root node or null gives an empty array.
        /// </summary>
        public int[] GetParentPath(TreeListNode theItem)
        {
            List<int> i = new List<int>(10);
            if (theItem != null)
                theItem = theItem.ParentNode;
            while (theItem != null)
            {
                i.Insert(0, BOMTreeTools.getItemOrder(theItem) - 1);
                theItem = theItem.ParentNode;
            }

            int[] index = new int[i.Count];
            if (i.Count > 0)
                i.CopyTo(index);
            return index;
        }

        private bool setItemNumber(TreeListNode node, string itemValue)
        {
            int[] aPath = ItemToPath(node);
            return m_GBOMForm.bomMessageHandler.SetDetailId(m_schemeIdIndex, aPath, itemValue);
        }

        /// <summary>
        /// Writes one cell through the handler and returns its result. A null value returns true
        /// with no write. Item Order goes through SetDetailId. Other columns go through
        /// AddBOMOverride with the text value and ticks: structure descriptions become their index,
        /// DateTime values become UTC file times with MinValue as 0, and date-tagged columns parse
        /// their text. Conversion failures return false, and handler exceptions are logged.
        /// </summary>
        public bool cellValueChanged(TreeListNode node, TreeListColumn column, object newVal)
        {
            if (newVal == null)
                return true;

            bool bOverridesProp = false;
            int schemeId = getSchemeIdIndex();

            if (column.FieldName == "Item Order")
                bOverridesProp |= setItemNumber(node, newVal.ToString());
            else
            {
                int[] aPath = ItemToPath(node);
                long ticks = 0;

                if (column.FieldName == "Default BOM Structure")
                {
                    string bomStructInx = BomStructureStringToIdx(newVal.ToString());
                    if (!string.IsNullOrEmpty(bomStructInx))
                        newVal = bomStructInx;
                }
                else if ((newVal is DateTime))
                {
                    DateTime dt = (DateTime)newVal;
                    if (dt == DateTime.MinValue)
                        ticks = 0;
                    else
                    {
                        try
                        {
                            // Marking the value as UTC stops ToFileTime from applying the local
                            // offset, so the stored ticks match the entered time.
                            dt = DateTime.SpecifyKind(dt, DateTimeKind.Utc);
                            ticks = dt.ToFileTime();
                        }
                        catch(ArgumentOutOfRangeException e)
                        {
                            Console.WriteLine("DateTime.ToFileTime() caused {0}.", e);
                            return false;
                        }
                    }
                }
                else if ((column.Tag.ToString() == "64") || (column.Tag.ToString() == "0" && (column.FieldName == "Creation Date" || column.FieldName == "Checked By Date" || column.FieldName == "Eng. Approved By Date" || column.FieldName == "Mfg. Approved By Date")))
                {
                    try
                    {
                        DateTime newValDateTime = DateTime.Parse(newVal.ToString());
                        newValDateTime = DateTime.SpecifyKind(newValDateTime, DateTimeKind.Utc);
                        ticks = newValDateTime.ToFileTime();
                    }
                    catch (FormatException e)
                    {
                        Console.WriteLine("DateTime.Parse() caused {0}.", e);
                        return false;
                    }
                    catch (ArgumentOutOfRangeException e)
                    {
                        Console.WriteLine("DateTime.ToFileTime() caused {0}.", e);
                        return false;
                    }
                }

                try
                {
                    bOverridesProp |= m_GBOMForm.bomMessageHandler.AddBOMOverride(schemeId, aPath, column.FieldName, newVal.ToString(), ticks, aPath);
                }
                catch (NullReferenceException e)
                {
                    Console.WriteLine("{0} Caught exception #1.", e);
                }
                catch
                {
                    Console.WriteLine("Caught exception #2.");
                }
            }
            
            return bOverridesProp;
        }

        /// <summary>
        /// Expands the selected rows from the bottom up, because expanding a row only shifts the
        /// rows below it and so leaves the higher indexes still to process valid.
        /// </summary>
        public void expandSelectedChildren()
        {
            int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();
            for (int i = visibleWantedNodes.Length - 1; i >= 0; --i)
            {
                TreeListNode node = GetNodeByVisibleIndex(visibleWantedNodes[i]);
                if (node != null)
                    node.ExpandAll();
            }
        }
        public void getCustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            // The editor is chosen for the focused node, not the node being drawn.
            RepositoryItem repItem = this.ColumnEditor(e.Column, NodeWithFocus);
            if (repItem != null)
                e.RepositoryItem = repItem;
        }

        /// <summary>
        /// Structure and Thumbnail always get their editors. Other columns get one only during the
        /// form's custom-editor phase and not while it updates its view. Tag "0" columns are
        /// matched by field name. Other tags map to the date editor for 64, the calc editor for 2
        /// to 5, and the yes/no editor for 11. Outside that phase, StringValid therefore accepts
        /// any text and DefaultValue gives an empty string for those columns.
        /// </summary>
        private RepositoryItem ColumnEditor(TreeListColumn e_Column, TreeListNode nodeWithFocus)
        {
            if (e_Column.FieldName == "Default BOM Structure")
                return m_GBOMForm.bomStructureImageComboBox;
            else if (e_Column.FieldName == "Thumbnail")
                return m_GBOMForm.bomThumbnailEditor;
            else if (!m_GBOMForm.InGetCustomNodeCellEdit || m_GBOMForm.InUpdateView)
                return null;

            else if (e_Column.Tag.ToString() == "0")
            {
                if (e_Column.FieldName == "Base Unit")
                    return m_GBOMForm.bomUnitPopupContainerEdit;
                else if (e_Column.FieldName == "Design State")
                    return m_GBOMForm.bomDesignStateEditor;
                else if (e_Column.FieldName == "Revit Category")
                    return m_GBOMForm.bomRevitCategoryEditor;
                else if (e_Column.FieldName == "Base Quantity")
                    return m_GBOMForm.bomParamPopupContainerEdit;
                else if (e_Column.FieldName == "Material")
                    return m_GBOMForm.bomMaterialComboBox;
                else if (e_Column.FieldName == "Appearance")
                    return m_GBOMForm.bomAppearanceComboBox;
                else if (e_Column.FieldName == "Creation Date" ||
                    e_Column.FieldName == "Checked By Date" ||
                    e_Column.FieldName == "Eng. Approved By Date" ||
                    e_Column.FieldName == "Mfg. Approved By Date")
                    return m_GBOMForm.bomDateEditor;
            }
            else
            {
                if (e_Column.Tag.ToString() == "64")
                    return m_GBOMForm.bomDateEditor; 
                else if (e_Column.Tag.ToString() == "2" ||
                    e_Column.Tag.ToString() == "3" ||
                    e_Column.Tag.ToString() == "4" ||
                    e_Column.Tag.ToString() == "5")
                    return m_GBOMForm.bomCalcEditor;
                else if (e_Column.Tag.ToString() == "11")
                    return m_GBOMForm.bomYesNoEditor;
            }

            return null;
        }

        /// <summary>
        /// Asks the handler to load the Material, Appearance, Base Unit and Base Quantity editor
        /// contents for a node, for each of those columns that is visible. Rows that are disabled
        /// or read-only are skipped. Material, unit and parameter are skipped when the cached node
        /// is the same; appearance loads every time and also updates the material cache. Exceptions
        /// are logged, not thrown.
        /// </summary>
        public void UpdateCellEditors(TreeListNode currentFocusedNode)
        {
            if (currentFocusedNode == null)
                return;

            TreeListColumn materialColumn = Columns["Material"];
            if (materialColumn != null && (materialColumn.VisibleIndex > -1))
            {
                if (m_lastCachedNodeforMaterials != currentFocusedNode)
                {
                    m_lastCachedNodeforMaterials = currentFocusedNode;
                    if (!BOMTreeTools.isDisabledRowStyle(NodeWithFocus.Tag as BomItemCookie) && !BOMTreeTools.isReadOnlyStyle(getCellStyle(materialColumn, currentFocusedNode)))
                    {
                        int[] aPath = ItemToPath(currentFocusedNode);
                        try
                        {
                            m_GBOMForm.bomMessageHandler.InitMaterialDropDown(getSchemeIdIndex(), aPath);
                        }
                        catch (NullReferenceException e)
                        {
                            Console.WriteLine("Caught null ref exception #1.", e);
                        }
                        catch
                        {
                            Console.WriteLine("Caught exception #2.");
                        }
                    }
                }
            }

            TreeListColumn appearanceColumn = Columns["Appearance"];
            if (appearanceColumn != null && (appearanceColumn.VisibleIndex > -1))
            {
                m_lastCachedNodeforMaterials = currentFocusedNode;
                if (!BOMTreeTools.isDisabledRowStyle(NodeWithFocus.Tag as BomItemCookie) && !BOMTreeTools.isReadOnlyStyle(getCellStyle(appearanceColumn, currentFocusedNode)))
                {
                    int[] aPath = ItemToPath(currentFocusedNode);
                    try
                    {
                        m_GBOMForm.bomMessageHandler.InitAppearanceDropDown(getSchemeIdIndex(), aPath);
                    }
                    catch (NullReferenceException e)
                    {
                        Console.WriteLine("Caught null ref exception #1.", e);
                    }
                    catch
                    {
                        Console.WriteLine("Caught exception #2.");
                    }
                }
            }

            TreeListColumn unitColumn = Columns["Base Unit"];
            if (unitColumn != null && (unitColumn.VisibleIndex > -1))
            {
                if (m_lastCachedNodeforUnits != currentFocusedNode)
                {
                    m_lastCachedNodeforUnits = currentFocusedNode;
                    if (!BOMTreeTools.isDisabledRowStyle(m_lastCachedNodeforUnits.Tag as BomItemCookie) && !BOMTreeTools.isReadOnlyStyle(getCellStyle(unitColumn, currentFocusedNode)))
                    {
                        int[] aPath = ItemToPath(currentFocusedNode);
                        try
                        {
                            m_GBOMForm.bomMessageHandler.InitUnitPopup(getSchemeIdIndex(), aPath);
                        }
                        catch (NullReferenceException e)
                        {
                            Console.WriteLine("Caught null ref exception #1.", e);
                        }
                        catch
                        {
                            Console.WriteLine("Caught exception #2.");
                        }
                    }
                }
            }

            TreeListColumn paramColumn = Columns["Base Quantity"];
            if (paramColumn != null && (paramColumn.VisibleIndex > -1))
            {
                if (m_lastCachedNodeforParameters != currentFocusedNode)
                {
                    m_lastCachedNodeforParameters = currentFocusedNode;
                    if (!BOMTreeTools.isDisabledRowStyle(m_lastCachedNodeforParameters.Tag as BomItemCookie) && !BOMTreeTools.isReadOnlyStyle(getCellStyle(paramColumn, currentFocusedNode)))
                    {
                        int[] aPath = ItemToPath(currentFocusedNode);
                        try
                        {
                            m_GBOMForm.bomMessageHandler.InitParamPopup(getSchemeIdIndex(), aPath);
                        }
                        catch (NullReferenceException e)
                        {
                            Console.WriteLine("Caught null ref exception #1.", e);
                        }
                        catch
                        {
                            Console.WriteLine("Caught exception #2.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forgets the cached nodes, so the next UpdateCellEditors reloads every editor.
        /// </summary>
        public void ClearCachedNodes()
        {
            m_lastCachedNodeforMaterials = null;
            m_lastCachedNodeforUnits = null;
            m_lastCachedNodeforParameters = null;
        }

        /// <summary>
        /// Cancels the editor on the first column in model-data view and on cells that are not
        /// writable. With several rows selected it also cancels on Unit Quantity and the Total
        /// Quantity-related columns.
        /// </summary>
        public void showingEditor(object sender, CancelEventArgs e)
        {
            if (viewInShowModelData > 0 && FocusedColumn == Columns[0])
            {
                e.Cancel = true;
                return;
            }

            if (FocusedCellEditable())
                e.Cancel = false;
            else
            {
                e.Cancel = true;
            }

            if (SelectedNodesCount > 1)
            {
                if (FocusedColumn.FieldName == "Unit Quantity" ||
                    BOMTreeTools.relatedColumnName(FocusedColumn, "Total Quantity"))
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Commits a formula typed elsewhere, only while AllowEditing is set; mouse down clears it.
        /// The editor is opened, given the text and closed to write the focused cell. The same text
        /// then goes to the focused column of the other selected rows, and AllowEditing is reset.
        /// </summary>
        public void EditValueShowingEditor(string formula)
        {
            if (!AllowEditing)
                return;

            if (FocusedNode != null)
                MakeNodeVisible(FocusedNode);

            OptionsBehavior.Editable = true;
            ShowEditor();
            ActiveEditor.EditValue = formula;
            CloseEditor();
            OptionsBehavior.Editable = false;
            UpdateOtherSelectedCells(formula);
            AllowEditing = false;
        }

        /// <summary>
        /// Writes the text to each other selected row's cell in the focused column when writable,
        /// and tells the form once.
        /// </summary>
        private void UpdateOtherSelectedCells(String formula)
        {
            int[] visibleWantedNodes = SelectedBlock.SelectionToSortedVisibleIndexes();
            if (visibleWantedNodes.Length < 2)
                return;

            bool bCellChanged = false;
            for (int i = 0; i < visibleWantedNodes.Length; i++)
            {
                if (FocusedRow.VisibleIndex != visibleWantedNodes[i])
                {
                    GridCell cell = new GridCell(visibleWantedNodes[i], FocusedColumn.VisibleIndex);
                    if (CellIsNotReadOnly(cell))
                    {
                        TreeListNode node = GetNodeByVisibleIndex(cell.Row);
                        cellValueChanged(node, FocusedColumn, formula);
                        bCellChanged = true;
                    }
                }
            }

            if (bCellChanged)
                m_GBOMForm.AfterCellValueChanged(this);
        }

        /// <summary>
        /// For a formula cell, the editor shows the formula text, unmodified and fully selected. A
        /// calc cell with an empty value is marked modified, so closing the editor still counts as
        /// an edit.
        /// </summary>
        public void shownEditor(object sender, EventArgs e)
        {
            string outStr = string.Empty;
            if (FormulaFromFocusedCell(out outStr) == 1)
            {
                ActiveEditor.EditValue = outStr;
                ActiveEditor.IsModified = false;
                ActiveEditor.SelectAll();
            }
            else
            {
                // show the editor for empty cell if the repositoryItem is not null
                if (FocusedColumn != null && NodeWithFocus != null)
                {
                    RepositoryItem repItem = ColumnEditor(FocusedColumn, NodeWithFocus);
                    if (repItem != null && repItem.Name == "bomCalcEditor")
                    {
                        if (String.IsNullOrEmpty(ActiveEditor.EditValue.ToString()))
                            ActiveEditor.IsModified = true;
                    }
                }
            }
        }

        public void invalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
            // don't show a message where the value is incorrect
            e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.NoAction;
        }

        /// <summary>
        /// The control may move its focused node only during ChangeFocusedCell or right after an
        /// editor was hidden; otherwise the block drives focus.
        /// </summary>
        public void beforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
        {
            if (!IsFlagOn(Flags.inChangeCellFocus) && (!IsFlagOn(Flags.hiddenEditor)))
                e.CanFocus = false;
        }

        /// <summary>
        /// Ignored while the form updates its view. In the Selection state the block's columns
        /// narrow to the new column. Code-driven changes are passed to the form's selectionChanged.
        /// A user move to a column other than the anchor's syncs focus to the block, then puts back
        /// the saved horizontal and vertical scroll offsets.
        /// </summary>
        public void focusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            if (m_GBOMForm.InUpdateView)
                return;

            // doing a click via control selection (ctrl-Click or shift-Click) will reset the column selection
            if (State == TreeListState.Selection)
            {
                SetFlag(Flags.selectionFromFocusedColumn);
                CheckFocusedCellInBlock();
            }
            else if (IsFlagOn(Flags.inChangeCellFocus) || (IsFlagOn(Flags.hiddenEditor)))
                m_GBOMForm.selectionChanged(sender, e);
            else
            {
                TreeListColumn lastClickedColumn = e.Column;
                int lastClickedColumnIdx = lastClickedColumn != null ? lastClickedColumn.VisibleIndex : -1;

                // don't mess up our drag selection by changing focus within the block.
                if (lastClickedColumnIdx != m_block.CellStart.Column)
                {
                    int origLeftCoord = LeftCoord;
                    int origTopVisibleNodeIndex = TopVisibleNodeIndex;
                    ChangeFocusedCell();
                    // ... or our scroll position.
                    if (m_block.CellStart != m_block.CellEnd)
                    {
                        LeftCoord = origLeftCoord;
                        TopVisibleNodeIndex = origTopVisibleNodeIndex;
                    }
                }
            }
        }

        public void SaveVertScrollPosition()
        {
            m_vertScrollPosition = TopVisibleNodeIndex;
        }

        private void ResetVertScrollPosition()
        {
            m_vertScrollPosition = -1;
        }

        /// <summary>
        /// Does nothing when no position is saved. Passing false keeps the saved value, so a later
        /// call can restore it again.
        /// </summary>
        public void RestoreVertScrollPosition(bool bReset = true)
        {
            if (m_vertScrollPosition == -1)
                return;

            TopVisibleNodeIndex = m_vertScrollPosition;

            if (bReset)
                ResetVertScrollPosition();
        }

        /// <summary>
        /// Prepares for a refresh. The form is told the state of each selected node that still
        /// exists, the focused node's path is saved, the ids are cleared, and the scroll position
        /// is stored for RestoreFocusedNode.
        /// </summary>
        public void saveItemSelectedState()
        {
            // so that focused node may be restored should user refresh
            int[] selectedNodes = SelectedBlock.NodeIDs;
            for (int i = 0; i < selectedNodes.Length; i++)
            {
                TreeListNode node = FindNodeByID(selectedNodes[i]);
                if (node != null)
                    m_GBOMForm.setItemState(this, node, getSchemeIdIndex(), 0, 1);
            }

            SaveFocusedNodePath();
            ClearNodeIDs();
            SaveVertScrollPosition();
        }

        public void ClearNodeIDs()
        {
            SelectedBlock.ClearNodeIDs();
        }

        /// <summary>
        /// During a row drag no path is saved, so RestoreFocusedNode relies on the row index that
        /// dragDrop passes.
        /// </summary>
        public void SaveFocusedNodePath()
        {
            if (IsFlagOn(Flags.rowDrag))
            {
                m_focusedRowPath = null;
                return;
            }

            m_focusedRowPath = this.ItemToPath(NodeWithFocus);
        }

        /// <summary>
        /// With no saved path and -1, focus goes to the first selected row still visible and the
        /// scroll is restored. A saved path is looked up with TreeListNodePathsOperation, or [0] in
        /// model-data view, and then cleared so it is used once. Focus moves only in model-data
        /// view or when the row is selected; the saved scroll is kept for reuse in model-data view.
        /// </summary>
        public void RestoreFocusedNode(int rowIdx)
        {
            if (m_focusedRowPath == null && rowIdx == -1) // clear focus
            {
                if (SelectedBlock.SetFocusedNode(-1))
                    ChangeFocusedCell();

                RestoreVertScrollPosition();
                return;
            }

            bool bViewInShowModelData = m_viewInShowModelData > 0;

            // If scheme selected, restore the saved focused node
            if (m_focusedRowPath != null) // restore last
            {
                ArrayList visiblePaths = new ArrayList(1);
                if (bViewInShowModelData)
                    visiblePaths.Add(new int[1] { 0 });
                else
                    visiblePaths.Add(m_focusedRowPath);

                m_focusedRowPath = null;
                TreeListNodePathsOperation op = new TreeListNodePathsOperation(this, visiblePaths);
                NodesIterator.DoOperation(op);
                if (op.Result.Count == 1)
                {
                    TreeListNode node = FindNodeByID((int)op.Result[0]);
                    rowIdx = GetVisibleIndexByNode(node);
                }
            }

            if (bViewInShowModelData || SelectedBlock.BetweenNodes(rowIdx)) // if still in restore mode for the above two ifs
            {
                SelectedBlock.SetFocusedNode(rowIdx);
                ChangeFocusedCell();
                RestoreVertScrollPosition(!bViewInShowModelData);   // ... if not bViewInShowModelData
            }
        }

        /// <summary>
        /// The drag-copy source region. A source spanning several columns extends only vertically;
        /// a source spanning several rows extends only horizontally. PasteCells uses Contains to
        /// skip its cells.
        /// </summary>
        public class DragCopySourceBlock : Block
        {
            public DragCopySourceBlock(TreeListBlockSelector treeList, GridCell cellStart)
                : base(treeList, cellStart) { }

            public DragCopySourceBlock(Block block)
                : base(block) { }

            public bool IsNSDragCopy { get { return Right != Left; } }
            public bool IsWEDragCopy { get { return SelectedNodesCount() > 1; } }
        }

    }
}
