/*
 * Handles the BOM form's toolbar, popup-menu, tooltip and styling events, and shows or hides
 * factory-member columns. Nearly every handler fetches the tree view of the selected tab through
 * GetView(tabControl1.SelectedIndex). It then either works on that view directly or forwards the
 * request to messageHandler with the tab index, item paths or the window Handle. Several calls are
 * wrapped in disableBOMEditor/enableBOMEditor, so the form and bGetCustomNodeCellEdit stay off
 * while the handler call runs. Shared state links the handlers: viewInShowModelData marks a
 * model-data session, customIPropColFieldName carries the right-clicked column to the add-property
 * pass, and bestFitAllColumns is toggled from the column menu and read after expand or collapse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.LorsaLio;

using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Localization;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DallaNo
{
    using DallaNo.Properties;

    public partial class GlobalBOM : GBResizableForm
    {
        #region Class Members

        /// <summary>
        /// Shows or hides each factory-member column of the current tab so that the visible ones
        /// match the combo selection and sit after their related Item Quantity or Total Quantity
        /// column. The pass runs between initializeVisibleColumnList and clearVisibleColumnList,
        /// and restores the tab's layout-changed flag at the end, so these column moves leave that
        /// flag as it was.
        /// </summary>
        private void updateVisibleFactoryMember()
        {
            // Nothing changes when the combo has no value, no tab is selected (index -1) or the
            // selection text is empty.
            if (factoryMemberComboBox.EditValue == null)
                return;

            string EditValue = factoryMemberComboBox.EditValue.ToString();

            int index = tabControl1.SelectedIndex;
            if (index < 0)
                return;

            if (EditValue.Length <= 0)
                return;

            // Saved here and written back at the end, so the additions and removals below leave
            // m_layoutsChanged for this tab unchanged.
            bool bChanged = m_layoutsChanged[index];

            string firstFactoryMember = string.Empty;
            // Asked with -1, the handler fills firstFactoryMember; when the selection equals that
            // value, bHasComparison is true and every factory-member column counts as matching
            // below.
            messageHandler.GetNextFactoryMember(-1, out firstFactoryMember);
            bool bHasComparison = EditValue.CompareTo(firstFactoryMember) == 0;

            TreeListColumnCollection tlc = GetView(index).Columns;

            // Must come before the loop: addVisibleColumn and removeVisibleColumn work on the list
            // this builds, and clearVisibleColumnList releases it at the end.
            initializeVisibleColumnList(tlc);
            debugVisibleColumnList("updateVisibleFactoryMember-Start", "updateVisibleFactoryMember-Start");

            // final-values: visibility-counts
            int itemQuantityVisibleCount = tlc.Count;
            int totalQuantityVisibleCount = tlc.Count;

            bool addedItemQuantity = false;
            bool addedTotalQuantity = false;

            // When the related quantity column is not visible, the flag is false, and every
            // factory-member column of that group takes the remove path in the loop.
            bool hasItemQuantity = hasVisibleRelatedColumn("Item Quantity", ref itemQuantityVisibleCount, ref addedItemQuantity);
            bool hasTotalQuantity = hasVisibleRelatedColumn("Total Quantity", ref totalQuantityVisibleCount, ref addedTotalQuantity);
            int addedCols = 0;

            for (int i = 0; i != tlc.Count; ++i)
            {
                TreeListColumn col = tlc[i];
                if (isFactoryMemberColumn(col))
                {
                    // A column is kept or added when all members are in play (first member
                    // selected) or when the column belongs to the selected member; otherwise it is
                    // removed.
                    bool hasComparison = bHasComparison || isColumnForFactoryMember(col, EditValue);
                    bool isItemQuantity = BOMTreeTools.relatedColumnName(col, "Item Quantity");
                    bool isTotalQuantity = BOMTreeTools.relatedColumnName(col, "Total Quantity");

                    // Stays -1 unless removeVisibleColumn reports the visible position it took the
                    // column from; the branch below uses this to tell a removal from an addition.
                    int parentInsert = -1; // Column cannot be inserted in list of visible columns

                    if (isItemQuantity)
                    {
                        if (hasItemQuantity && hasComparison)
                            addedCols = addVisibleColumn(ref col, itemQuantityVisibleCount);
                        else
                            addedCols = removeVisibleColumn(ref col, ref parentInsert);

                        // Only a changed list moves the insert positions. Example of a removal:
                        // item 5, total 8, column removed at position 3 gives item 4 and total 7;
                        // removed at position 6 only total drops, to 7.
                        if (addedCols >= 1)
                        {
                            if (parentInsert >= 0)
                            {  // column was deleted from visible list
                                if (parentInsert < itemQuantityVisibleCount)
                                    itemQuantityVisibleCount--;
                                if (parentInsert < totalQuantityVisibleCount)
                                    totalQuantityVisibleCount--;
                            }
                            else
                            {  // column was added to visible list
                                // Adding one column at the item position shifts a total position
                                // at or after it. Example: item 5, total 8 becomes item 6, total
                                // 9; item 8, total 5 becomes item 9, total 5.
                                if (addedCols == 1 && itemQuantityVisibleCount <= totalQuantityVisibleCount)
                                    totalQuantityVisibleCount++;
                                itemQuantityVisibleCount++;
                            }
                        }
                    }
                    else if (isTotalQuantity)
                    {
                        // Mirror of the Item Quantity branch, with the Total Quantity visibility
                        // and insert position.
                        if (hasTotalQuantity && hasComparison)
                            addedCols = addVisibleColumn(ref col, totalQuantityVisibleCount);
                        else
                            addedCols = removeVisibleColumn(ref col, ref parentInsert);

                        if (addedCols >= 1)
                        {
                            if (parentInsert >= 0)
                            { // column was deleted from visible list
                                if (parentInsert < itemQuantityVisibleCount)
                                    itemQuantityVisibleCount--;
                                if (parentInsert < totalQuantityVisibleCount)
                                    totalQuantityVisibleCount--;
                            }
                            else
                            { // column was added to visible list
                                // Example: total 5, item 8 becomes total 6, item 9; total 8, item
                                // 5 becomes total 9, item 5.
                                if (addedCols == 1 && totalQuantityVisibleCount <= itemQuantityVisibleCount)
                                    itemQuantityVisibleCount++;
                                totalQuantityVisibleCount++;
                            }
                        }
                    }
                }
            }
            debugVisibleColumnList("updateVisibleFactoryMember-End", "updateVisibleFactoryMember-End");
            clearVisibleColumnList();
            // Restores the flag captured before the column changes.
            m_layoutsChanged[index] = bChanged;
        }

        /// <summary>
        /// Runs whenever the factory-member combo value changes and reapplies column visibility for
        /// the current tab.
        /// </summary>
        private void factoryMemberChanged(object sender, EventArgs e)
        {
            updateVisibleFactoryMember();
        }

        /// <summary>
        /// The unboxing cast requires the bar item's EditValue to be a boxed Int32; the filter is
        /// set for the selected tab before the renumber button state is refreshed.
        /// </summary>
        private void mergeDisplayValueChanged(object sender, EventArgs e)
        {
            BarEditItem item = (BarEditItem)sender;
            messageHandler.SetRollupDisplayFilter(tabControl1.SelectedIndex, (Int32)item.EditValue);
            updateRenumberButton();
        }

        /// <summary>
        /// The flag is cleared before the form is disabled, and enableBOMEditor sets it again only
        /// after re-enabling. The two calls bracket messageHandler calls that take this form's
        /// Handle.
        /// </summary>
        void disableBOMEditor()
        {
            bGetCustomNodeCellEdit = false;
            Enabled = false;
        }

        void enableBOMEditor()
        {
            Enabled = true;
            bGetCustomNodeCellEdit = true;
        }

        /// <summary>
        /// Retrieve the field names in the order the user wants them to be for the BOM View with the specified index
        /// </summary>
        public string[] getUsedColumnNames(int schemeIdIndex)
        {
            // Disabled views give an empty array. Otherwise the visible columns (VisibleIndex 0 or
            // more) are ordered by ExportColumnComparer and returned as field names.
            if (messageHandler.IsBOMViewEnabled(schemeIdIndex))
            {
                TreeListColumnCollection collection = GetView(schemeIdIndex).Columns;
                ArrayList list = new ArrayList();

                foreach (TreeListColumn col in collection)
                {
                    if (col.VisibleIndex >= 0)
                    {
                        list.Add(col);
                    }
                }

                list.Sort(new ExportColumnComparer());

                string[] usedColumnNames = new string[list.Count];
                for (int i = 0; i != list.Count; ++i)
                {
                    usedColumnNames[i] = ((TreeListColumn)list[i]).FieldName;
                }
                return usedColumnNames;
            }
            return new string[0];
        }

        /// <summary>
        /// Collects at most three sort keys as column captions, in the tree's sort order. Hidden
        /// sorted columns are skipped and do not count. Orders are 1 for ascending and 0 otherwise.
        /// Example: A asc, B hidden, C desc, D asc, E asc gives keys A, C, D and orders 1, 0, 1.
        /// </summary>
        public void getUsedSortKeys(int schemeIndex, out string[] keys, out int[] orders)
        {
            if (messageHandler.IsBOMViewEnabled(schemeIndex))
            {
                List<string> listKeys = new List<string>(3);
                List<int> listOrders = new List<int>(3);

                var tlc = GetView(schemeIndex);

                for (int i = 0; i < tlc.SortedColumnCount && listKeys.Count < 3; ++i)
                {
                    var col = tlc.GetSortColumn(i);
                    if (col.VisibleIndex >= 0)
                    {
                        listKeys.Add(col.Caption);
                        listOrders.Add(col.SortOrder == SortOrder.Ascending ? 1 : 0);
                    }
                }
                keys = listKeys.ToArray();
                orders = listOrders.ToArray();
            }
            else
            {
                // A disabled view yields two empty arrays, never null.
                keys = new string[0];
                orders = new int[0];
            }
        }
        public void clearBOMSelection()
        {
            var TreeList = GetView(tabControl1.SelectedIndex);
            TreeList.ClearSelection();
        }
        /// <summary>
        /// Starts the path walk at the root nodes with path position 0; path holds item ids from
        /// the top level down, and only its first pathLen entries are used.
        /// </summary>
        public void highlightItem(int[] path, int pathLen, bool bFirst, bool bLast)
        {
            highlightItem(null, path, 0, pathLen, bFirst, bLast);
        }
        /// <summary>
        /// At each level, the first node whose cookie ItemId equals path[pathIndex] is taken and
        /// the walk goes down into it. If no node at a level matches, it returns without
        /// highlighting. Example: path {7, 12}, pathLen 2: the root with id 7 matches (pathIndex
        /// 1), then its child with id 12 matches (pathIndex 2 equals pathLen), so that child is
        /// highlighted.
        /// </summary>
        private void highlightItem(TreeListNode parentNode, int[] path, int pathIndex, int pathLen, bool bFirst, bool bLast)
        {
            var TreeList = GetView(tabControl1.SelectedIndex);

            TreeListNodes nodes;

            if (parentNode == null)
                nodes = TreeList.Nodes;
            else
                nodes = parentNode.Nodes;

            if (nodes != null && nodes.Count > 0)
            {
                int count = nodes.Count;
                for (int i = 0; i < count; ++i)
                {
                    BomItemCookie cookie = nodes[i].Tag as BomItemCookie;
                    // In ShowModelData View, ignore hidden nodes for path highlighting
                    if (parentNode == null && TreeList.viewInShowModelData > 0 && BOMTreeTools.isDisabledRowStyle(cookie))
                        continue;
                    
                    // Only top-level nodes are skipped during a model-data session; deeper levels
                    // are compared even when disabled.
                    if (cookie.ItemId == path[pathIndex])
                    {
                        ++pathIndex;
                        if (pathIndex == pathLen)
                        {
                            // bFirst and bLast pass straight through to the view's Highlight.
                            TreeList.Highlight(nodes[i], bFirst, bLast);
                            return;
                        }

                        highlightItem(nodes[i], path, pathIndex, pathLen, bFirst, bLast);
                        return;
                    }
                }
            }
        }

        #endregion

        #region CallBack Methods

        /// <summary>
        /// Column names are always taken from schemes 1 and 2, whatever tab is selected; a disabled
        /// view contributes an empty array. They are gathered before the editor is disabled.
        /// </summary>
        private void exportBOM_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            string[] usedColumnNamesMain = getUsedColumnNames(1);
            string[] usedColumnNamesRelated = getUsedColumnNames(2);

            disableBOMEditor();
            messageHandler.ExportBOMData(tabControl1.SelectedIndex, usedColumnNamesMain, usedColumnNamesRelated, Handle);
            enableBOMEditor();
        }

        /// <summary>
        /// Same column gathering as export, but the data goes into the notebook for the selected
        /// tab.
        /// </summary>
        private void insertIntoNB_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            string[] usedColumnNamesMain = getUsedColumnNames(1);
            string[] usedColumnNamesRelated = getUsedColumnNames(2);

            disableBOMEditor();
            messageHandler.InsertBOMDataIntoNB(tabControl1.SelectedIndex, usedColumnNamesMain, usedColumnNamesRelated, Handle);
            enableBOMEditor();
        }

        private void helpButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            messageHandler.ShowHelpInfo();
        }

        /// <summary>
        /// The form stays disabled while the view renumbers.
        /// </summary>
        private void renumberButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            disableBOMEditor();
            GetView(tabControl1.SelectedIndex).doRenumber();
            enableBOMEditor();
        }

        /// <summary>
        /// Does nothing on an empty tree. Otherwise it clears every column's existing sort order,
        /// then passes the visible captions in export order to PrepareSort. LayoutChanged runs only
        /// when PrepareSort returns true.
        /// </summary>
        private void sortButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            TreeListBlockSelector TreeList = GetView(tabControl1.SelectedIndex);
            if (TreeList.Nodes.Count > 0)
            {
                TreeListColumnCollection columns = TreeList.Columns;
                ArrayList list = new ArrayList();

                foreach (TreeListColumn col in columns)
                {
                    // remove all previous sort orders first
                    if (col.SortOrder != SortOrder.None)
                        col.SortOrder = SortOrder.None;

                    if (col.VisibleIndex >= 0)
                    {
                        list.Add(col);
                    }
                }

                list.Sort(new ExportColumnComparer());

                string[] visibleCaptions = new string[list.Count];
                for (int i = 0; i != list.Count; ++i)
                {
                    visibleCaptions[i] = ((TreeListColumn)list[i]).Caption;
                }

                disableBOMEditor();
                // The editor is off only during PrepareSort, which receives the form Handle.
                if (messageHandler.PrepareSort(visibleCaptions, tabControl1.SelectedIndex, Handle))
                {
                    TreeList.LayoutChanged();
                }
                enableBOMEditor();
            }
        }

        // function that checks READONLY custom iproperty within all children of the selected item, recursively
        private bool checkCustomIPropReadOnlyHelper(TreeListNode parentNode)
        {
            // Depth-first: the node's own path is checked first, and any status other than 1 moves
            // on to its children. The first read-only hit stops the whole walk.
            int[] path = GetView(tabControl1.SelectedIndex).ItemToPath(parentNode);

            int status = messageHandler.CheckCustomIPropertyReadOnly(getSchemeIdIndex(), path);

            if (status == 1)                // if a READONLY customproprty is found
            {                               // return TRUE 
                return true;
            }

            if (parentNode.HasChildren)
            {
                TreeListNodes children = parentNode.Nodes;
                int childrenCount = children.Count;

                for (int i = 0; i < childrenCount; ++i)   // recurse over all children
                {
                    TreeListNode node = childrenCount >= 0 ? children[i] : null;

                    if (checkCustomIPropReadOnlyHelper(node)) // if a READONLY customproprty is found
                    {                                         // this is no need to proceed, 
                        return true;                          // return TRUE immediately
                    }
                }
            }
            return false;
        }

        // function that creates a custom iproperty for instances of the selected item, recursively
        private bool addCustomIPropertyHelper(TreeListNode parentNode)
        {
            bool bPerformedAtLeastOnce = false;
            // Adds the property named by customIPropColFieldName to this node and then to every
            // descendant. The result ORs all calls, so one success anywhere in the subtree returns
            // true.
            int[] path = GetView(tabControl1.SelectedIndex).ItemToPath(parentNode);
            try
            {
                // Exceptions from AddCustomIProperty are written to the console only; the walk
                // still continues into the children.
                bPerformedAtLeastOnce |= messageHandler.AddCustomIProperty(getSchemeIdIndex(), path, customIPropColFieldName);
            }
            catch (NullReferenceException e)
            {
                System.Console.WriteLine("{0} Caught exception #1.", e);
            }
            catch
            {
                System.Console.WriteLine("Caught exception #2.");
            }
            if (parentNode.HasChildren)
            {
                TreeListNodes children = parentNode.Nodes;
                int childrenCount = children.Count;

                for (int i = 0; i < childrenCount; ++i)  // recurse over all children
                {
                    TreeListNode node = children[i];
                    bPerformedAtLeastOnce |= addCustomIPropertyHelper(node);
                }
            }
            return bPerformedAtLeastOnce;
        }

        // function that calls the custom iproperty creation function,
        // clears all selections and updates the BOMView
        private void addCustomIProperty(object sender, EventArgs e)
        {
            // Both passes walk the same top-level nodes of the current view, and RefreshBOM runs
            // only when at least one addition reported success.
            TreeListNodes nodes = GetView(tabControl1.SelectedIndex).Nodes;
            int nodesCount = nodes.Count;

            // This pass stops at the first read-only property, and then no property is added, so the
            // add pass below runs only when no read-only property was found.
            for (int i = 0; i < nodesCount; ++i) // check all iproperties
            {
                TreeListNode node = nodes[i];

                if (checkCustomIPropReadOnlyHelper(node))
                {
                    return;
                }
            }

            bool bPerformedAtLeastOnce = false;
            for (int i = 0; i < nodesCount; ++i) // check all iproperties
            {
                TreeListNode node = nodes[i];

                bPerformedAtLeastOnce |= addCustomIPropertyHelper(node);
            }

            if (bPerformedAtLeastOnce)
                RefreshBOM(false);
        }

        // function that calls the unit override creation function,
        private void addOverrideProperty(object sender, EventArgs e)
        {

            // Column-menu version: both flags true, unlike the row-menu handlers that pass false
            // as the second argument.
            var TreeList = GetView(tabControl1.SelectedIndex);
            TreeList.CreateOverrides(true, true);
        }

        // function that calls the unit override deletion function,
        private void deleteOverrideProperty(object sender, EventArgs e)
        {
            TreeListBlockSelector TreeList = GetView(tabControl1.SelectedIndex);
            // BeginInvoke queues the deletion on the view's UI thread, so it runs after the
            // current menu click has finished being handled.
            TreeList.BeginInvoke((MethodInvoker)(() =>
            {
                TreeList.DeleteOverrides(true, true);
            }));
        }

        /// We need to do three things when this button is clicked:
        /// 1.  Save the selection state so that we can restore it after the model data session.
        /// 2.  Disable the GUI controls that we don't want the user manipulating during this session
        /// 3.  Clear the tree and ask the iassembly to replace it.
        private void showModelDataButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Only starts when the view is not already in a session. The focused node's path is
            // taken before ClearNodes, because clearing the tree removes that node.
            var TreeList = GetView(tabControl1.SelectedIndex);

            if (TreeList.viewInShowModelData == 0)     // avoid re-entrancy
            {
                TreeList.saveItemSelectedState();

                // Get path to currently focused node to use for selection at end of model data view session
                int[] path = TreeList.ItemToPath(TreeList.NodeWithFocus);
                // While this is above 0, getSchemeIdIndex returns 0 and highlightItem skips
                // disabled top-level rows.
                TreeList.viewInShowModelData = tabControl1.SelectedIndex;
                exportBOMData.Enabled = false;
                insertBOMInNotebook.Enabled = false;
                sortButton.Enabled = false;
                renumberButton.Enabled = false;
                chooseColumnsButton.Enabled = false;
                createIPropButton.Enabled = false;
                viewOptions.Enabled = false;
                factoryMemberComboBox.Enabled = false;
                showModelDataButton.Enabled = false;
                // Only the clear button stays usable, so clearModelDataButton_ItemClick is the way
                // out of the session.
                clearModelDataButton.Enabled = true;
                rowMergeButton.Enabled = false;
                hideRowsWith0QtyButton.Enabled = false;
                automaticRenumberingButton.Enabled = false;
                TreeList.AllowDrop = false;
                TreeList.ClearNodes();
                if (TreeList.SortedColumnCount > 0)
                    TreeList.clearSort(TreeList, null);
                TreeList.DestroyCustomization();
                ImportLayouts.Enabled = false;
                ExportLayouts.Enabled = false;
                // The handler receives the tab index and the saved focus path after the tree has
                // been emptied.
                messageHandler.ShowModelData(tabControl1.SelectedIndex, path);
            }
        }

        private void clearModelDataButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var TreeList = GetView(tabControl1.SelectedIndex);

            // Ends the session: the flag is reset first, dragging is allowed again, and node ids
            // and the handler's model data and selection are cleared. The tree is rebuilt before
            // updateBOMToolbarButtons sets the toolbar state again.
            if (TreeList.viewInShowModelData > 0)     // avoid re-entrancy
            {
                TreeList.viewInShowModelData = 0;

                TreeList.AllowDrop = true;
                TreeList.ClearNodeIDs();
                messageHandler.ClearModelData();
                messageHandler.ClearSelection();

                RefreshBOM(false);

                updateBOMToolbarButtons();
            }
        }

        private void rowMergeButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            disableBOMEditor();
            // The tree is rebuilt only when SetRowMerge returns true; the merge button is updated
            // after the editor is enabled again.
            if (messageHandler.SetRowMerge(Handle))
                RefreshBOM(false);
            enableBOMEditor();
            updateRowMergeButton();
        }

        private void updateMassPropertiesButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            messageHandler.UpdateMassProperties();
            // Mass-property calculation is switched on only for this single RefreshBOM and
            // switched off right after.
            messageHandler.SetCalculateMassProperties(true);
            RefreshBOM(false);
            messageHandler.SetCalculateMassProperties(false);
        }

        private void createVirtualComponentButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            TreeListBlockSelector TreeList = GetView(tabControl1.SelectedIndex);

            // Selection and the open editor are cleared before the creation dialog. Node counts
            // before and after RefreshBOM decide whether anything was added.
            TreeList.ClearSelection();
            TreeList.CloseEditor();
            messageHandler.CreateVirtualComponent(Handle);
            TreeListNodes nodes = TreeList.Nodes;
            int oldNodesCount = nodes.Count;
            RefreshBOM(false);
            if (nodes.Count > oldNodesCount)
            {
                // First tab uses visible column 0, other tabs column 1; the new last top-level
                // node is focused and that single cell selected.
                int index = getSelectedTab() == 0 ? 0 : 1;
                TreeList.SetFocusedNode(nodes.LastNode);
                TreeList.SelectedBlock.SingleRow(nodes.LastNode, index, index);
                TreeList.SelectCell(nodes.LastNode, TreeList.GetColumnByVisibleIndex(index));
                TreeList.ChangeFocusedCell();
            }
        }


        private void getCustomNodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            // Styling runs only while bGetCustomNodeCellStyle is set; a null style leaves the
            // default appearance.
            if (bGetCustomNodeCellStyle)
            {
                AppearanceObject appearanceObject = GetView(tabControl1.SelectedIndex).getCellStyle(e.Column, e.Node);
                if (appearanceObject == null)
                    return;

                // For "bomNormal" only the font is copied, so the grid's own colors stay; every
                // other style replaces the whole appearance.
                if (appearanceObject.Name == "bomNormal")
                    e.Appearance.Font = appearanceObject.Font;
                else
                {
                    AppearanceObject ap2 = appearanceObject;
                    e.Appearance.Assign(ap2);
                }

                bool immutable;
                // Zero-quantity rows whose style allows it take back color and color-use flags
                // from "bomZeroQty"; styles whose name contains "Static" keep their own fore
                // color.
                if (BOMTreeTools.isZeroQtyRow(e.Node.Tag as BomItemCookie, out immutable) && 
                    BOMTreeTools.canApplyZeroQtyStyle(appearanceObject))
                {
                    AppearanceObject zeroQtyAppearance = bomNodeAppearanceObjects["bomZeroQty"] as AppearanceObject;
                    e.Appearance.Options.UseBackColor = zeroQtyAppearance.Options.UseBackColor;
                    e.Appearance.Options.UseForeColor = zeroQtyAppearance.Options.UseForeColor;
                    e.Appearance.BackColor = zeroQtyAppearance.BackColor;
                    if (!appearanceObject.Name.Contains("Static"))
                        e.Appearance.ForeColor = zeroQtyAppearance.ForeColor;
                }
            }
        }

        /// <summary>
        /// Cancelling stops in-place editing inside the popup tree.
        /// </summary>
        private void bomUnitPopupTree_ShowingEditor(object sender, CancelEventArgs e)
        {
            e.Cancel = true; // cancel handling by the tree list, will be handled by the TreeView
        }

        void bomUnitPopupContainerEdit_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            //avoid empty value in bomUnit cell and popup form closing on group selection
            if (bomUnitPopupTree.SelectedNode != null &&
                (bomUnitPopupTree != null && bomUnitPopupTree.SelectedNode != null &&
                bomUnitPopupTree.SelectedNode.Parent != null && bomUnitPopupTree.SelectedNode.FirstNode == null))
            {
                // The cell gets the node text only for a selected node that has a parent and no
                // children; for a group or top-level node e.Value stays as it was.
                e.Value = bomUnitPopupTree.SelectedNode.Text.ToString();
            }
        }

        private void bomParamPopupTree_ShowingEditor(object sender, CancelEventArgs e)
        {
            e.Cancel = true; // cancel handling by the tree list, will be handled by the TreeView
        }

        void bomParamPopupContainerEdit_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // Uses the first selected node; only a leaf with a parent supplies a value, taken from
            // the first column.
            if (bomParamPopupTree.Selection.Count > 0)
            {
                TreeListNode node = bomParamPopupTree.Selection[0];
                if (node != null && node.ParentNode != null && node.Nodes.Count == 0)
                {
                    e.Value = node.GetValue(bomParamPopupTree.Columns[0]).ToString();
                }
            }
        }

        private void calcNodeDragImageIndex(object sender, CalcNodeDragImageIndexEventArgs e)
        {
            // The check uses the focused node of the sending view: no allowed drop effect gives
            // image -1, otherwise image 1.
            if ((sender as TreeListBlockSelector).GetDragDropEffect((sender as TreeListBlockSelector).NodeWithFocus) == DragDropEffects.None)
            {
                e.ImageIndex = -1;
                return;
            }
            e.ImageIndex = 1;
        }

        /// <summary>
        /// The column menu of a view. The tree list's own clear-sort and fit-all items give way to the BOM's,
        /// which keep the fitting of all columns in step (clearSort, bestFitAllColumnsHandler); a custom
        /// property column can add its property to the components, a property column create or delete its
        /// overrides. Every item's click is reported to UI Automation.
        /// </summary>
        private void showTreeListMenu(object sender, PopupMenuShowingEventArgs e)
        {
            var treeList = (TreeListBlockSelector)sender;
            // Only column-header menus for a real column are changed.
            if (e.MenuType != TreeListMenuType.Column || e.Column == null)
                return;

            treeList.SetFlag(TreeListBlockSelector.Flags.inShowTreeListMenu);
            // Remembered so addCustomIPropertyHelper knows which property to add if that item is
            // picked.
            customIPropColFieldName = e.Column.FieldName;
            foreach (TreeListStringId replaced in new[] { TreeListStringId.MenuColumnClearSorting, TreeListStringId.MenuColumnBestFitAllColumns })
            {
                // MenuItemIndexFromTagId returns -1 when the item is absent, in which case nothing
                // is removed.
                int index = MenuItemIndexFromTagId(e.Menu, replaced);
                if (index >= 0)
                    e.Menu.Items.RemoveAt(index);
            }

            // Clear-sort is enabled only when at least one column is sorted.
            e.Menu.Items.Add(new DXMenuItem(LoadStringFromResource(UiResourcesId.GlobalBOMRightClickClearSortMenuString), treeList.clearSort)
                { Enabled = treeList.SortedColumnCount > 0, BeginGroup = true });
            // The check item reflects bestFitAllColumns; its handler flips that field.
            e.Menu.Items.Add(new DXMenuCheckItem(LoadStringFromResource(UiResourcesId.GlobalBOMRightClickBestFitAllColumnsMenuString), bestFitAllColumns, bestFitAllColumnsHandler));
            // Columns whose Tag text is "0" get no add-custom-property item.
            if (e.Column.Tag.ToString() != "0")
                e.Menu.Items.Add(new DXMenuItem(LoadStringFromResource(UiResourcesId.GlobalBOMRightClickAddCustomIPropertyMenuString), addCustomIProperty) { BeginGroup = true });
            // Only columns whose field name ends in "_field" get the create and delete override
            // items.
            if (e.Column.FieldName.EndsWith("_field"))
            {
                e.Menu.Items.Add(new DXMenuItem(LoadStringFromResource(UiResourcesId.GlobalBOMRightClickCreateOverridesMenuString), addOverrideProperty) { BeginGroup = true });
                e.Menu.Items.Add(new DXMenuItem(LoadStringFromResource(UiResourcesId.GlobalBOMRightClickDeleteOverridesMenuString), deleteOverrideProperty));
            }

            // Every item, built-in or added, gets an extra click handler; each lambda wraps its
            // own item in the event args.
            foreach (DXMenuItem item in e.Menu.Items)
            {
                DXMenuItem clicked = item;
                item.Click += (s, a) => TheMenu_ItemClick(s, new DXMenuItemEventArgs(clicked));
            }
        }

        private void TheMenu_ItemClick(object sender, DXMenuItemEventArgs e)
        {
            // Raises the event only when UI Automation clients are listening and a provider
            // exists, naming the item by its caption.
            if (UiaCoreProviderApi.UiaClientsAreListening() && Provider != null)
            {
                AutomationElementInfo info = new AutomationElementInfo();
                info.LocalizedControlType = "menu item";
                info.AutomationId = "";
                info.Name = e.Item.Caption;
                info.Framework = "WinForm";
                info.IsEnabled = true;
                info.HasKeyboardFocus = true;

                ElementInfoHelper.RaiseCustomAutomationEvent(Provider, (int)AutomationElementInfo.AutomationCustomEvent.MenuOpenEvent, null, info);
            }
        }

        /// <summary>
        /// Returns the index of the first item whose Tag is the given TreeListStringId, or -1 when
        /// none matches.
        /// </summary>
        private int MenuItemIndexFromTagId (TreeListMenu theMenu, TreeListStringId tagId)
        {
            for (int i = 0; i != theMenu.Items.Count; ++i)
            {
                if (theMenu.Items[i].Tag is TreeListStringId && 
                    (TreeListStringId)theMenu.Items[i].Tag == tagId)
                    return i;
            }
            return -1;
        }

        private void bestFitAllColumnsHandler(object sender, EventArgs e)
        {
            // Flips the setting that the expand and collapse handlers read before refitting
            // columns.
            bestFitAllColumns = !bestFitAllColumns;
        }

        // index into m_listOfBomSchemeWorkspaceIds
        public int getSchemeIdIndex()
        {
            // During a model-data session the scheme index is 0; otherwise it is the selected tab.
            if (GetView(tabControl1.SelectedIndex).viewInShowModelData > 0)
                return 0;
            else
                return tabControl1.SelectedIndex;
        }

        string getComponentName(TreeListNode node)
        {
            // The node's Tag is read as a BomItemCookie to get the name.
            return (node.Tag as BomItemCookie).ComponentName;
        }

        string getComponentParentName(TreeListNode node)
        {
            return (node.Tag as BomItemCookie).ComponentParentName;
        }

        // Define CustomDraw function to reduce padding in tooltip body
        private void bomToolTipController_CustomDraw(object sender, ToolTipControllerCustomDrawEventArgs e)
        {
            // Draws only the tooltip text, moved 3 pixels right and narrowed by 3. Handled stops
            // the default drawing.
            Rectangle boundsMod = new Rectangle(e.Bounds.Left + 3, e.Bounds.Top, e.Bounds.Width - 3, e.Bounds.Height);
            e.ShowInfo.Appearance.DrawString(e.Cache, e.ShowInfo.ToolTip, boundsMod);
            e.Handled = true;
        }
        // Define tooltip function
        private void bomToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // The finally block assigns info on every exit, so other controls and other hit types
            // get null (no tooltip). Exceptions still propagate after that assignment.
            ToolTipControlInfo info = null;

            try
            {
                TreeListBlockSelector bomTreeList = e.SelectedControl as TreeListBlockSelector;

                // Tooltips are built only for the view of the selected tab.
                if (bomTreeList == GetView(tabControl1.SelectedIndex))
                {
                    TreeListHitInfo hitInfo = bomTreeList.CalcHitInfo(e.ControlMousePosition);
                    if (hitInfo.HitInfoType.Equals(HitInfoType.Cell))
                    {
                        AppearanceObject nodeAppearance = bomTreeList.getCellStyle(hitInfo.Column, hitInfo.Node);

                        if (nodeAppearance != null)
                        {
                            string showTooltip = null;
                            // Each style name maps to one resource string. The read-only text adds
                            // the component name unless the node's SelectImageIndex is
                            // ItemTypeStart + 1.
                            if (nodeAppearance.Name.ToString() == "bomReadOnly")
                            {
                                showTooltip = DallaNo.Properties.Resources.ReadOnlyString;
                                if (hitInfo.Node.SelectImageIndex != ItemTypeStart + 1) //Do not show under Main
                                    showTooltip += " (" + getComponentName(hitInfo.Node) + ")";
                            }
                            else if (nodeAppearance.Name.ToString() == "bomUnitError" || nodeAppearance.Name.ToString() == "bomUnitErrorReadOnly")
                            {
                                showTooltip = DallaNo.Properties.Resources.BomUnitError;
                            }
                            else if (nodeAppearance.Name.ToString() == "bomMemberError" || nodeAppearance.Name.ToString() == "bomMemberErrorReadOnly")
                            {
                                showTooltip = DallaNo.Properties.Resources.BomMemberError;
                            }
                            else if (nodeAppearance.Name.ToString() == "bomVaries" || nodeAppearance.Name.ToString() == "bomVariesReadOnly")
                            {
                                showTooltip = DallaNo.Properties.Resources.BomVaries;
                            }
                            else if (nodeAppearance.Name.ToString() == "bomUnitTypeError" || nodeAppearance.Name.ToString() == "bomUnitTypeErrorReadOnly")
                            {
                                showTooltip = DallaNo.Properties.Resources.BomUnitTypeError;
                            }
                            else if (nodeAppearance.Name.ToString() == "massPropsUnavailableReadOnly")
                            {
                                showTooltip = DallaNo.Properties.Resources.MassPropsUnavailable;
                            }
                            else if (nodeAppearance.Name.ToString() == "bomThumbnail" && hitInfo.Node.GetValue(hitInfo.Column) == null)
                            {
                                showTooltip = DallaNo.Properties.Resources.BomThumbnailPreviewNotAvailable;
                            }

                            bool immutable;
                            // A zero-quantity row replaces any text chosen above; an overridden
                            // (immutable) quantity selects the overridden string.
                            if (BOMTreeTools.isZeroQtyRow(hitInfo.Node.Tag as BomItemCookie, out immutable) && 
                                BOMTreeTools.canApplyZeroQtyStyle(nodeAppearance))
                            {
                                showTooltip = immutable ? DallaNo.Properties.Resources.ZeroQTYOverridenString : DallaNo.Properties.Resources.ZeroQTYString;
                                showTooltip += " (" + getComponentName(hitInfo.Node) + ")";
                            }

                            if (showTooltip != null)
                                info = new ToolTipControlInfo(hitInfo.Node, showTooltip);
                        }
                        e.Info = info;
                    }
                    else if (hitInfo.HitInfoType.Equals(HitInfoType.SelectImage) || hitInfo.HitInfoType.Equals(HitInfoType.StateImage))
                    {
                        string showTooltip = "";

                        // State image 0 shows resource string 13 followed by the parent component
                        // name in parentheses, with no space before them.
                        if (hitInfo.Node.StateImageIndex == 0)
                        {
                            showTooltip += LoadStringFromResource(13);
                            showTooltip += "(";
                            showTooltip += getComponentParentName(hitInfo.Node);
                            showTooltip += ")";
                        }
                        else if (hitInfo.Node.ImageIndex >= 61 && hitInfo.Node.ImageIndex <= 72)
                        {
                            bool immutable;
                            BOMTreeTools.isZeroQtyRow(hitInfo.Node.Tag as BomItemCookie, out immutable);
                            showTooltip = immutable ? DallaNo.Properties.Resources.ZeroQTYOverridenString : DallaNo.Properties.Resources.ZeroQTYString;
                            showTooltip += " (" + getComponentName(hitInfo.Node) + ")";
                        }
                        else
                        {
                            // Any other image hit shows just the component name.
                            showTooltip += getComponentName(hitInfo.Node);
                        }

                        info = new ToolTipControlInfo(hitInfo.Node, showTooltip);
                        e.Info = info;
                    }
                }
            }
            finally
            {
                e.Info = info;
            }
        }

        private void rhcmOpen_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var TreeList = GetView(tabControl1.SelectedIndex);
            // Builds one path per selected node id, then opens them all for the current scheme
            // index, which is 0 during a model-data session.
            int[][] pathList = new int[TreeList.SelectedNodesCount][];
            int count = 0;
            foreach (int id in TreeList.SelectedBlock.NodeIDs)
            {
                TreeListNode node = TreeList.FindNodeByID(id);
                int[] path = TreeList.ItemToPath(node);
                pathList[count] = path;
                ++count;
            }

            messageHandler.OpenComponents(getSchemeIdIndex(), pathList);
        }
        private void rhcmRenumber_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Unlike renumberButton_ItemClick, the form stays enabled here.
            GetView(tabControl1.SelectedIndex).doRenumber();
        }

        private void rhcmExpandAllChildren_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // m_bSuspendBestFit is set only around the expand. A single refit afterwards runs when
            // bestFitAllColumns is on.
            m_bSuspendBestFit = true;
            var TreeList = GetView(tabControl1.SelectedIndex);
            TreeList.expandSelectedChildren();
            m_bSuspendBestFit = false;
            if (bestFitAllColumns)
            {
                TreeList.BestFitColumns(false);
            }
        }
        private void rhcmCollapseAllChildren_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Same suspend-then-refit pattern as expanding, but the whole tree is collapsed.
            m_bSuspendBestFit = true;
            var TreeList = GetView(tabControl1.SelectedIndex);
            TreeList.CollapseAll();
            m_bSuspendBestFit = false;
            if (bestFitAllColumns)
            {
                TreeList.BestFitColumns(false);
            }
        }

        // Copy
        private void rhcmCopy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The copy, paste and capitalize items act on the current view's selection.
            GetView(tabControl1.SelectedIndex).CopyToClipboard();
        }

        // Paste
        private void rhcmPaste_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            GetView(tabControl1.SelectedIndex).PasteCells();
        }

        // Capitalize
        private void rhcmCapitalize_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            GetView(tabControl1.SelectedIndex).CapitalizeCells();
        }
        private void rhcmCreateOverrideProperty_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Row-menu create on the selection passes (true, false); the menu item at 879 passes
            // (false, false).
            GetView(tabControl1.SelectedIndex).CreateOverrides(true, false);
        }

        private void rhcmDeleteOverrideProperty_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Delete counterpart of the create item above, with the same flags.
            GetView(tabControl1.SelectedIndex).DeleteOverrides(true, false);
        }

        private void rhcmDeleteOverrides_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            GetView(tabControl1.SelectedIndex).DeleteOverrides(false, false);
        }
        private void rhcmCreateOverrides_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            GetView(tabControl1.SelectedIndex).CreateOverrides(false, false);
        }
        private void rhcmFind_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            GetView(tabControl1.SelectedIndex).Find();
        }
        private void rhcmReplace_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            GetView(tabControl1.SelectedIndex).Replace();
        }

        private void qecmCalculateQuantity_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            TreeListBlockSelector TreeList = GetView(tabControl1.SelectedIndex);
            // AfterCellValueChanged runs only when the view reports that a quantity changed.
            if (TreeList.CalculateSelectedQties())
                AfterCellValueChanged(TreeList);
        }

        private void qecmStaticQuantity_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            TreeListBlockSelector TreeList = GetView(tabControl1.SelectedIndex);
            // Same pattern as calculated quantities, but for static ones.
            if (TreeList.StaticSelectedQties())
                AfterCellValueChanged(TreeList);
        }

        private void enableBOMView_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Acts only when the button is down. The tab index is saved and set back after
            // EnableBOMView, and the toolbar and selection are rebuilt either way.
            int oldIndex = tabControl1.SelectedIndex;

            if (enableBOMView.Down == true)
            {
                disableBOMEditor();
                messageHandler.EnableBOMView(tabControl1.SelectedIndex, 1);
                tabControl1.SelectedIndex = oldIndex;
                enableBOMEditor();
            }
            updateBOMToolbarButtons();

            GetView(tabControl1.SelectedIndex).BuildSelection();
        }

        private void disableBOMView_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (disableBOMView.Down == true)
            {
                disableBOMEditor();
                // The view is disabled only when CanBOMViewBeDisabled allows it; the handler and
                // view selections are cleared and the tab index restored.
                if (messageHandler.CanBOMViewBeDisabled(Handle))
                {
                    int oldIndex = tabControl1.SelectedIndex;
                    messageHandler.EnableBOMView(tabControl1.SelectedIndex, 0);
                    messageHandler.ClearSelection();
                    // clear selection state of viewInShowModelData-table in case it was realized while this GV wasn't visible,
                    // so it's not saved/restored from BOMWorkspaceTable
                    GetView(oldIndex).ClearSelection();
                    tabControl1.SelectedIndex = oldIndex;
                }
                enableBOMEditor();
            }
            updateBOMToolbarButtons();
        }

        private void viewProperties_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            disableBOMEditor();
            // The tab index is saved and set back after the properties dialog, with the editor
            // disabled during the call.
            int oldIndex = tabControl1.SelectedIndex;
            messageHandler.UpdateViewProperties(tabControl1.SelectedIndex, Handle);
            tabControl1.SelectedIndex = oldIndex;
            enableBOMEditor();
        }

        private void iccmRenumber_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The item-context renumber and lock items act on the current view without disabling
            // the form.
            GetView(tabControl1.SelectedIndex).doRenumber();
        }
        private void iccmLock_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            GetView(tabControl1.SelectedIndex).lockSelectedItems();
        }

        #endregion

        private void GlobalBOM_Shown(object sender, EventArgs e)
        {
            // When the form is first shown, focus goes to the view of the selected tab.
            GetView(tabControl1.SelectedIndex).Focus();
        }
    }
}
