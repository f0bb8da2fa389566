/*
 * Keeps a bill-of-materials window's tree views, toolbar buttons and custom or factory-related
 * columns in step with the data held by messageHandler, and raises UI Automation events for edits
 * and toolbar presses. Each tab page holds one TreeListBlockSelector, reached through GetView by
 * tab index. Cell edits go through cellValueChanged, then AfterCellValueChanged, which either
 * pushes rolled-up model-data rows back to the handler or refreshes the whole view. Column changes
 * share state across methods: bInUpdateView is saved and restored around each change, and
 * currentBOMView, the visible-column list and m_removedVisibleColumnList carry the view being
 * worked on. Toolbar enable states and images are recomputed from the selected tab and handler
 * flags in updateBOMToolbarButtons and its helpers.
 */
namespace DallaNo
{
    using Autodesk.LorsaLio;
    using DevExpress.Utils.Localization;
    using DevExpress.XtraBars;
    using DevExpress.XtraBars.Localization;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Localization;
    using DevExpress.XtraTreeList.Nodes;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;

    public partial class GlobalBOM : GBResizableForm
    {
        /// <summary>
        /// Shows the handler's help first, then runs the base handling, and finally marks the event
        /// handled so it goes no further.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            this.messageHandler.ShowHelpInfo();
            base.OnHelpRequested(hevent);
            hevent.Handled = true;
        }

        /// <summary>
        /// Reports each pending text change to UI Automation clients so assistive tools can follow
        /// the typed value before it is committed.
        /// </summary>
        private void TextEdit_EditValueChanging(object sender, EventArgs e)
        {
            if (UiaCoreProviderApi.UiaClientsAreListening() && (Provider != null))
            {
                // Raised only when a UI Automation client is listening and a provider exists;
                // The value property's id is passed as the custom event id along with the new text.
                AutomationElementInfo elementInfo = ElementInfoHelper.GetAutomationElementInfoFromFocus(base.Handle);
                // The event args are cast to ChangingEventArgs, so this handler expects to be
                // attached only to an EditValueChanging event.
                ElementInfoHelper.RaiseCustomAutomationEvent(Provider, Autodesk.Ipc.Interop.UiaConstants.UiaPropertyId.UIA_ValueValuePropertyId, ((ChangingEventArgs) e).NewValue.ToString(), elementInfo);
            }
        }

        /// <summary>
        /// Announces a pressed toolbar item to UI Automation clients, describing it by the element
        /// under the mouse pointer.
        /// </summary>
        private void barManager_ItemPress(object sender, ItemClickEventArgs e)
        {
            BarItem itemFired = e.Item;
            if (itemFired != null)
            {
                if (UiaCoreProviderApi.UiaClientsAreListening() && (Provider != null))
                {
                    AutomationElementInfo elementInfo = ElementInfoHelper.GetAutomationElementInfoFromPoint(Control.MousePosition.X, Control.MousePosition.Y, new IntPtr(0));
                    // Removes one leading '&' mnemonic marker so the spoken name is the plain
                    // caption; for example "&Close" becomes "Close".
                    elementInfo.Name = itemFired.Caption.StartsWith("&") ? itemFired.Caption.Substring(1) : itemFired.Caption;
                    elementInfo.AutomationId = "";
                    ElementInfoHelper.RaiseCustomAutomationEvent(Provider, 20009, null, elementInfo);
                }
            }
        }

        private void _LayoutButtons()
        {
            // Lays the import and export buttons out left to right after the help button with
            // 10-pixel gaps; for example, a help button whose Right is 200 puts ImportLayouts at
            // Left 210, and ExportLayouts 10 pixels past ImportLayouts' right edge.
            this.ImportLayouts.Left = this.bomHelpButton.Right + 10;
            this.ExportLayouts.Left = this.ImportLayouts.Right + 10;
        }

        /// <summary>
        /// Every tab page is expected to hold its TreeListBlockSelector as its first control; any
        /// other control there makes the cast throw.
        /// </summary>
        private TreeListBlockSelector GetView(int nIndex) => 
            (TreeListBlockSelector) this.tabControl1.TabPages[nIndex].Controls[0];

        /// <summary>
        /// Tells the handler initialization is done, then swaps in custom tree-list, bar and editor
        /// localizers, keeping the previously active ones in fields.
        /// </summary>
        private void GlobalBOM_Load(object sender, EventArgs e)
        {
            this.messageHandler.BOMInitializationFinished();
            this.defaultLocalizer = DevExpress.XtraTreeList.Localization.TreeListLocalizer.Active;
            // The tree-list and bar localizers draw their strings through LoadStringFromResource;
            // the editor localizer takes no loader.
            DevExpress.XtraTreeList.Localization.TreeListLocalizer.Active = new GlobalBOMLocalizer(new LoadStringFromResourceMethod(this.LoadStringFromResource));
            this.defaultBarLocalizer = DevExpress.XtraBars.Localization.BarLocalizer.Active;
            DevExpress.XtraBars.Localization.BarLocalizer.Active = new GlobalBOMBarLocalizer(new LoadStringFromResourceMethod(this.LoadStringFromResource));
            this.defaultEditorLocalizer = DevExpress.XtraEditors.Controls.Localizer.Active;
            DevExpress.XtraEditors.Controls.Localizer.Active = new GlobalBOMEditorLocalizer();
        }

        /// <summary>
        /// Routes a user edit to the current view and, when the view accepts it, runs the follow-up
        /// refresh.
        /// </summary>
        private void cellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // bInAddOverride stops re-entry: changes raised while the edit is being applied or the
            // view is refreshing are ignored, as are changes not made by the user.
            if (e.ChangedByUser && !this.bInAddOverride)
            {
                this.bInAddOverride = true;
                TreeListBlockSelector view = this.GetView(this.tabControl1.SelectedIndex);
                object obj2 = e.Value;
                // A cleared date cell arrives as null; it is turned into DateTime.MinValue so the
                // view receives a value and not null.
                if ((obj2 == null) && ((view.ActiveEditor != null) && (view.ActiveEditor.Properties.Name == "bomDateEditor")))
                {
                    obj2 = DateTime.MinValue;
                }
                if (view.cellValueChanged(e.Node, e.Column, obj2))
                {
                    this.AfterCellValueChanged(view);
                }
                // The flag is cleared only after the refresh, so cell changes raised during
                // AfterCellValueChanged are ignored too.
                this.bInAddOverride = false;
            }
        }

        /// <summary>
        /// Refreshes after an accepted cell edit. In model-data mode only the affected rows are
        /// resent and their cached nodes and editors rebuilt; otherwise the whole BOM is reloaded
        /// with tab marking left on.
        /// </summary>
        public void AfterCellValueChanged(TreeListBlockSelector treeList)
        {
            if (treeList.viewInShowModelData > 0)
            {
                this.updateRolledRowModelData();
                treeList.ClearCachedNodes();
                treeList.UpdateCellEditors(treeList.NodeWithFocus);
            }
            else
            {
                this.RefreshBOM(false);
            }
            if (this.bestFitAllColumns)
            {
                treeList.BestFitColumns(false);
            }
            this.UpdateFormulabarEditbox();
        }

        /// <summary>
        /// Finds the rows that share a rolled-up group with the focused row and sends each of them
        /// to the handler.
        /// </summary>
        private void updateRolledRowModelData()
        {
            this.currentBOMView = this.tabControl1.SelectedIndex;
            TreeListBlockSelector view = this.GetView(this.tabControl1.SelectedIndex);
            TreeListNode nodeWithFocus = view.NodeWithFocus;
            // Walks up from the focused node, the node itself included, to the nearest row drawn
            // in the disabled style; if none exists nodeWithFocus ends as null.
            while (nodeWithFocus != null)
            {
                if (BOMTreeTools.isDisabledRowStyle(nodeWithFocus.Tag as BomItemCookie))
                {
                    break;
                }
                nodeWithFocus = nodeWithFocus.ParentNode;
            }
            // That disabled-style row's children are the group; with no such row the view's
            // top-level nodes are used.
            TreeListNodes nodes = (nodeWithFocus != null) ? nodeWithFocus.Nodes : view.Nodes;
            // Only the first non-disabled node, and none of its descendants, is sent with the flag
            // set; every later node gets false.
            bool bUpdateModelDataBOM = true;
            for (int i = 0; i < nodes.Count; i++)
            {
                if (!BOMTreeTools.isDisabledRowStyle(nodes[i].Tag as BomItemCookie))
                {
                    this.updateRolledRowModelDataHelper(nodes[i], bUpdateModelDataBOM);
                    bUpdateModelDataBOM = false;
                }
            }
        }

        /// <summary>
        /// Sends one node and then all its descendants to the handler, depth first, each identified
        /// by its path in the current view.
        /// </summary>
        private void updateRolledRowModelDataHelper(TreeListNode node, bool bUpdateModelDataBOM)
        {
            this.currentNode = node;
            int[] itemPath = this.GetView(this.tabControl1.SelectedIndex).ItemToPath(node);
            // The first call of an update pass sends 0 as the third argument, and every other call
            // sends -1.
            this.messageHandler.UpdateRow(this.getSchemeIdIndex(), itemPath, !bUpdateModelDataBOM ? -1 : 0, this.tabControl1.SelectedIndex);
            // Clearing the local copy makes each child of the first node receive false, so only
            // the first node of the pass sends 0.
            if (bUpdateModelDataBOM)
            {
                bUpdateModelDataBOM = false;
            }
            if (node.HasChildren)
            {
                TreeListNodes nodes = node.Nodes;
                for (int i = 0; i < nodes.Count; i++)
                {
                    this.updateRolledRowModelDataHelper(nodes[i], bUpdateModelDataBOM);
                }
            }
        }

        /// <summary>
        /// Closes the form through the base Close.
        /// </summary>
        private void close_ItemClick(object sender, ItemClickEventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Opens the tree list's column chooser for the view on the selected tab.
        /// </summary>
        private void chooseColumns_ItemClick(object sender, ItemClickEventArgs e)
        {
            TreeList currentList = this.GetView(this.tabControl1.SelectedIndex);
            currentList.ColumnsCustomization();
        }

        /// <summary>
        /// Removes from the view at currentBOMView every custom column (Tag other than "0") that
        /// the latest add pass did not register in m_recentlyAddedCustomPropertyColumns, and drops
        /// those columns from the visible-column bookkeeping.
        /// </summary>
        private void removeOrphanedCustomIPropColumns()
        {
            bool bSavedInUpdateView = this.bInUpdateView;
            // bInUpdateView is forced on while columns change and set back to its earlier value at
            // the end, so nested calls keep the caller's setting.
            this.bInUpdateView = true;
            TreeList treeList = this.GetView(this.currentBOMView);
            TreeListColumnCollection columns = treeList.Columns;
            // BeginSort and EndSort enclose the removals so sorting is handled once when the batch
            // ends.
            treeList.BeginSort();
            ArrayList tempVsbleCol = new ArrayList();
            // The visible-column list is filled from the current columns before removal, so the
            // removed columns can be matched in it afterwards.
            this.initializeVisibleColumnList(columns);
            int i = 0;
            while (i < columns.Count)
            {
                if ((columns[i].Tag.ToString() != "0") && !this.m_recentlyAddedCustomPropertyColumns.Contains(columns[i]))
                {
                    tempVsbleCol.Add(columns[i]);
                    // A column's sort order is cleared before it is removed, so a removed column
                    // does not stay part of the sort.
                    if (columns[i].SortOrder != SortOrder.None)
                    {
                        columns[i].SortOrder = SortOrder.None;
                    }
                    // RemoveAt shifts the next column into slot i, so i only moves forward when
                    // nothing is removed.
                    columns.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
            treeList.EndSort();
            if (tempVsbleCol.Count > 0)
            {
                this.removeVisibleColumns(tempVsbleCol);
                this.updateVisibleColumnIndices();
                tempVsbleCol.Clear();
            }
            this.clearVisibleColumnList();
            this.bInUpdateView = bSavedInUpdateView;
        }

        /// <summary>
        /// Rebuilds the custom columns on every tab: the handler adds the current set, orphans are
        /// removed, and each visible custom column is filled for the top-level nodes.
        /// </summary>
        private void addNewCustomIPropColumns()
        {
            int nSavedSelectedIndex = this.tabControl1.SelectedIndex;
            bool bSavedInUpdateView = this.bInUpdateView;
            this.bInUpdateView = true;
            for (int i = 0; i < this.tabControl1.Controls.Count; i++)
            {
                TreeListBlockSelector currentList = this.GetView(i);
                // currentBOMView and columnIndex are set per tab before the handler is called;
                // columnIndex starts as the count of visible columns, for example 7 when seven
                // columns are shown.
                this.currentBOMView = i;
                this.columnIndex = 0;
                for (int j = 0; j < currentList.Columns.Count; j++)
                {
                    if (currentList.Columns[j].VisibleIndex >= 0)
                    {
                        this.columnIndex++;
                    }
                }
                // The list is emptied before the handler adds columns, so after the call it holds
                // only this pass's columns, and removeOrphanedCustomIPropColumns keeps those.
                this.m_recentlyAddedCustomPropertyColumns.Clear();
                this.messageHandler.AddCustomIPropColumnsToBOM(i);
                this.removeOrphanedCustomIPropColumns();
                TreeListNodes nodes = currentList.Nodes;
                for (int k = 0; k < currentList.Columns.Count; k++)
                {
                    TreeListColumn column = currentList.Columns[k];
                    if ((column.Tag.ToString() != "0") && (column.VisibleIndex >= 0))
                    {
                        // Unbound-load mode encloses the fill of one column across the top-level
                        // nodes.
                        currentList.BeginUnboundLoad();
                        for (int m = 0; m < nodes.Count; m++)
                        {
                            this.populateColumn(currentList, nodes[m], column);
                        }
                        currentList.EndUnboundLoad();
                        if (this.bestFitAllColumns)
                        {
                            // m_bSuspendBestFit is set only while BestFit runs on this column.
                            this.m_bSuspendBestFit = true;
                            column.BestFit();
                            this.m_bSuspendBestFit = false;
                        }
                    }
                }
                // Each tab's layout is flagged as changed; the selected tab is set back after the
                // loop.
                this.m_layoutsChanged[i] = true;
            }
            this.bInUpdateView = bSavedInUpdateView;
            this.tabControl1.SelectedIndex = nSavedSelectedIndex;
        }

        /// <summary>
        /// Fills the custom-property dialog with the view's visible custom columns, then on OK
        /// registers each listed property with the handler and rebuilds the columns on every tab.
        /// </summary>
        private void createNewIProp_ItemClick(object sender, ItemClickEventArgs e)
        {
            TreeList currentList = this.GetView(this.tabControl1.SelectedIndex);
            this.customIPropColumnDialog.customIPropColumns.ClearNodes();
            for (int i = 0; i < currentList.Columns.Count; i++)
            {
                // Only visible columns whose Tag isn't "0" are listed.
                if ((currentList.Columns[i].Tag.ToString() != "0") && (currentList.Columns[i].VisibleIndex >= 0))
                {
                    object[] data = new object[] { currentList.Columns[i].Caption, null };
                    string caption = (string) data[0];
                    // When the dialog does not know the caption, the column's Tag, read as an
                    // integer, is used as the type code instead.
                    int index = this.customIPropColumnDialog.FindCustomIProp(caption);
                    if (index == -1)
                    {
                        index = Convert.ToInt32(currentList.Columns[i].Tag);
                    }
                    data[1] = index;
                    // The type code is shown as one of four resource strings (15 through 0x12);
                    // any code not listed falls back to the same text as 0x1f.
                    switch (index)
                    {
                        case 0x1f:
                            data[1] = this.LoadStringFromResource(15);
                            break;

                        case 0x40:
                            data[1] = this.LoadStringFromResource(0x10);
                            break;

                        case 5:
                            data[1] = this.LoadStringFromResource(0x11);
                            break;

                        case 0x0b:
                            data[1] = this.LoadStringFromResource(0x12);
                            break;

                        default:
                            data[1] = this.LoadStringFromResource(15);
                            break;
                    }
                    this.customIPropColumnDialog.customIPropColumns.AppendNode(data, null);
                }
            }
            this.customIPropColumnDialog.InsertClickTarget();
            if (this.customIPropColumnDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The handler's cached custom columns are cleared before the properties are added
                // again.
                this.messageHandler.ClearCustomIPropColumnsCache();
                TreeList list = this.customIPropColumnDialog.customIPropColumns;
                for (int j = 0; j < list.Nodes.Count; j++)
                {
                    // Rows with an empty or non-string caption are skipped.
                    if (list.Nodes[j].GetValue(list.Columns[0]) is string str2 && (str2 != ""))
                    {
                        string str4 = list.Nodes[j].GetValue(list.Columns[1]) as string;
                        // The type label is mapped back to the code used when the list was filled:
                        // resource 15 gives 0x1f, 0x10 gives 0x40, 0x11 gives 5 and 0x12 gives 11.
                        // A label matching none of them skips the row.
                        int logicalType = 0x1f;
                        if (str4 == this.LoadStringFromResource(15))
                        {
                            logicalType = 0x1f;
                        }
                        else if (str4 == this.LoadStringFromResource(0x10))
                        {
                            logicalType = 0x40;
                        }
                        else if (str4 == this.LoadStringFromResource(0x11))
                        {
                            logicalType = 5;
                        }
                        else
                        {
                            if (!(str4 == this.LoadStringFromResource(0x12)))
                            {
                                continue;
                            }
                            logicalType = 11;
                        }
                        // The dialog row's Tag, converted to an integer, supplies the definition
                        // id passed with the property.
                        int cyczDefId = Convert.ToInt32(list.Nodes[j].Tag);
                        this.messageHandler.AddCustomIPropColumn(str2, cyczDefId, logicalType, -1, 1);
                    }
                }
                this.addNewCustomIPropColumns();
            }
        }

        /// <summary>
        /// Recomputes the enabled state, images and hints of the toolbar and context-menu buttons
        /// from the selected tab and handler flags.
        /// </summary>
        private void updateBOMToolbarButtons()
        {
            // itemOnQueue is true when view 1, or else view 2, is enabled, not marked for refresh
            // and has rows.
            bool itemOnQueue = false;
            if (this.messageHandler.IsBOMViewEnabled(1) && !this.IsTabMarkedForRefresh(1))
            {
                itemOnQueue = this.GetView(1).Nodes.Count > 0;
            }
            if (!itemOnQueue && (this.messageHandler.IsBOMViewEnabled(2) && !this.IsTabMarkedForRefresh(2)))
            {
                itemOnQueue = this.GetView(2).Nodes.Count > 0;
            }
            // When tab 0 is selected and either view 1 or 2 is enabled, the result is replaced by
            // whether view 0 has rows, whatever views 1 and 2 hold.
            if ((this.messageHandler.IsBOMViewEnabled(1) || this.messageHandler.IsBOMViewEnabled(2)) && (this.tabControl1.SelectedIndex == 0))
            {
                itemOnQueue = this.GetView(0).Nodes.Count > 0;
            }
            // The notebook button also needs IsLWResolvedState to be false, so it can be disabled
            // while export stays enabled.
            bool portalEnabled = itemOnQueue && !this.messageHandler.IsLWResolvedState();
            this.exportBOMData.Enabled = itemOnQueue;
            this.insertBOMInNotebook.Enabled = portalEnabled;
            this.updateSortButton();
            this.updateVirtualComponentButton();
            this.updateRenumberButton();
            this.chooseColumnsButton.Enabled = true;
            this.createIPropButton.Enabled = true;
            this.updateViewOptionsButtons();
            this.factoryMemberComboBox.Enabled = (this.tabControl1.SelectedIndex > 0) && this.messageHandler.IsiComponentFactoryBOM();
            this.updateShowClearModelDataButton();
            this.rowMergeButton.Enabled = true;
            this.ExportLayouts.Enabled = true;
            this.ImportLayouts.Enabled = true;
            bool flag2 = this.messageHandler.IsiComponentFactoryBOM();
            this.hideRowsWith0QtyButton.Enabled = !flag2;
            // Automatic renumbering is offered only when Is0QtyEnabled is true, a tab other than 0
            // is selected, and the BOM is not an iComponent factory BOM.
            if (!this.messageHandler.Is0QtyEnabled() || (this.tabControl1.SelectedIndex == 0) || flag2)
            {
                this.automaticRenumberingButton.Enabled = false;
            }
            else
            {
                this.automaticRenumberingButton.Enabled = true;
            }
            this.UpdateFormulabarEditbox();
            this.updateRowMergeButton();
            this.updateHideRowsWith0QtyButton();
            this.updateAutomaticRenumberingButton();
        }

        /// <summary>
        /// Sorting is enabled only on tabs above 0 that have at least one row.
        /// </summary>
        private void updateSortButton()
        {
            bool enabled = false;
            if (this.tabControl1.SelectedIndex > 0)
            {
                enabled = this.GetView(this.tabControl1.SelectedIndex).Nodes.Count > 0;
            }
            this.sortButton.Enabled = enabled;
        }

        /// <summary>
        /// Chooses the row-merge image and hint text from the handler's current row-merge flag.
        /// </summary>
        private void updateRowMergeButton()
        {
            bool flag = this.messageHandler.IsRowMergeEnabled();
            // A resource manager for this form type is created on each call and used to read the
            // hint text.
            ComponentResourceManager manager = new ComponentResourceManager(typeof(GlobalBOM));
            this.rowMergeButton.ImageIndex = !flag ? 0x38 : 0x30;
            this.rowMergeButton.Hint = manager.GetString(flag ? "rowMergeButtonHintEnabled" : "rowMergeButtonHintDisabled");
        }

        /// <summary>
        /// Chooses the hide-zero-quantity image and hint text from Is0QtyEnabled.
        /// </summary>
        private void updateHideRowsWith0QtyButton()
        {
            bool flag = this.messageHandler.Is0QtyEnabled();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(GlobalBOM));
            this.hideRowsWith0QtyButton.ImageIndex = !flag ? 60 : 0x39;
            this.hideRowsWith0QtyButton.Hint = manager.GetString(flag ? "hideRowsWith0QtyButtonON" : "hideRowsWith0QtyButtonOFF");
        }

        /// <summary>
        /// Chooses the automatic-renumbering image and hint text from whether the handler allows
        /// automatic renumbering.
        /// </summary>
        private void updateAutomaticRenumberingButton()
        {
            bool flag = this.messageHandler.IsAutomaticRenumberingAllowed();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(GlobalBOM));
            this.automaticRenumberingButton.ImageIndex = !flag ? 0x3b : 0x3a;
            this.automaticRenumberingButton.Hint = manager.GetString(flag ? "automaticRenumberingButtonON" : "automaticRenumberingButtonOFF");
        }

        /// <summary>
        /// Unlike sorting, this button stays enabled on tab 0; on other tabs it needs at least one
        /// row.
        /// </summary>
        private void updateVirtualComponentButton()
        {
            bool enabled = true;
            if (this.tabControl1.SelectedIndex > 0)
            {
                enabled = this.GetView(this.tabControl1.SelectedIndex).Nodes.Count > 0;
            }
            this.createVirtualComponentButton.Enabled = enabled;
        }

        /// <summary>
        /// Asks the handler whether the item at this path can be overridden in the current scheme.
        /// </summary>
        public bool CanOverride(int[] itemPath) => 
            this.messageHandler.CanOverride(this.getSchemeIdIndex(), itemPath);

        /// <summary>
        /// Enables the Open menu item only when the row isn't disabled, something is selected and
        /// every selected node can be opened.
        /// </summary>
        public void updateOpenButton(bool bRowDisabled)
        {
            if (bRowDisabled)
            {
                this.rhcmOpen.Enabled = false;
            }
            else
            {
                TreeListBlockSelector currentList = this.GetView(this.tabControl1.SelectedIndex);
                bool isEnabled = false;
                if (currentList.SelectedNodesCount != 0)
                {
                    isEnabled = true;
                    // The check stops at the first node that can't be opened; for example, with
                    // three selected nodes where the second fails, the third is never checked.
                    foreach (int selectedNodeID in currentList.SelectedBlock.NodeIDs)
                    {
                        TreeListNode node = currentList.FindNodeByID(selectedNodeID);
                        int[] itemPath = currentList.ItemToPath(node);
                        isEnabled &= this.messageHandler.CanOpenComponent(this.getSchemeIdIndex(), itemPath);
                        if (!isEnabled)
                        {
                            break;
                        }
                    }
                }
                this.rhcmOpen.Enabled = isEnabled;
            }
        }

        /// <summary>
        /// One canRenumber result drives the toolbar button and both context-menu Renumber items
        /// together.
        /// </summary>
        public void updateRenumberButton()
        {
            bool isEnabled = this.GetView(this.tabControl1.SelectedIndex).canRenumber();
            this.renumberButton.Enabled = isEnabled;
            this.rhcmRenumber.Enabled = isEnabled;
            this.iccmRenumber.Enabled = isEnabled;
        }

        /// <summary>
        /// Keeps the enable and disable view buttons acting as a pair: on tabs above 0 exactly one
        /// is down and shows image 0x2f, following the handler's flag; on tab 0 neither is down and
        /// all view-option controls are disabled.
        /// </summary>
        public void updateViewOptionsButtons()
        {
            bool enabled = this.tabControl1.SelectedIndex > 0;
            if (enabled)
            {
                if (this.messageHandler.IsBOMViewEnabled(this.tabControl1.SelectedIndex))
                {
                    this.disableBOMView.Down = false;
                    this.disableBOMView.ImageIndex = -1;
                    this.enableBOMView.Down = true;
                    this.enableBOMView.ImageIndex = 0x2f;
                    this.viewProperties.Enabled = true;
                }
                else
                {
                    this.disableBOMView.Down = true;
                    this.disableBOMView.ImageIndex = 0x2f;
                    this.enableBOMView.Down = false;
                    this.enableBOMView.ImageIndex = -1;
                    this.viewProperties.Enabled = true;
                }
            }
            else
            {
                this.disableBOMView.Down = false;
                this.enableBOMView.Down = false;
                this.disableBOMView.ImageIndex = -1;
                this.enableBOMView.ImageIndex = -1;
                this.viewProperties.Enabled = false;
            }
            this.viewOptions.Enabled = enabled;
            this.enableBOMView.Enabled = enabled;
            this.disableBOMView.Enabled = enabled;
        }

        /// <summary>
        /// Updates the show and clear model-data buttons only while the view is not in model-data
        /// mode; otherwise both keep their current state.
        /// </summary>
        private void updateShowClearModelDataButton()
        {
            TreeListBlockSelector currentList = this.GetView(this.tabControl1.SelectedIndex);
            if (currentList.viewInShowModelData == 0)
            {
                bool isEnabled = false;
                // Show is enabled only on a tab above 0 with exactly one selected node, and only
                // when the handler returns exactly 1 for the focused node.
                if ((this.tabControl1.SelectedIndex > 0) && (currentList.SelectedNodesCount == 1))
                {
                    TreeListNode nodeWithFocus = currentList.NodeWithFocus;
                    int[] itemPath = currentList.ItemToPath(nodeWithFocus);
                    isEnabled = this.messageHandler.CanEnableShowModelData(this.tabControl1.SelectedIndex, itemPath) == 1;
                }
                this.showModelDataButton.Enabled = isEnabled;
                this.clearModelDataButton.Enabled = false;
            }
        }

        /// <summary>
        /// Sends a node's expand and state values to the handler. A node whose path is empty is
        /// skipped, and any exception from the handler is written to the console and not passed on.
        /// </summary>
        public void setItemState(TreeListBlockSelector theTree, TreeListNode theItem, int schemeIdIndex, uint expand, uint state)
        {
            int[] itemPath = theTree.ItemToPath(theItem);
            if (itemPath.Length != 0)
            {
                try
                {
                    this.messageHandler.SetItemState(schemeIdIndex, itemPath, expand, state);
                }
                catch (NullReferenceException exception)
                {
                    Console.WriteLine("{0} Caught exception #1.", exception);
                }
                catch
                {
                    Console.WriteLine("Caught exception #2.");
                }
            }
        }

        /// <summary>
        /// Saves the given view's selection state; the return value is 1 on every call.
        /// </summary>
        public int saveItemSelectedState(int nView)
        {
            this.GetView(nView).saveItemSelectedState();
            return 1;
        }

        /// <summary>
        /// Makes the given view current and looks up the node at the given path of item ids,
        /// starting from the view's top-level nodes.
        /// </summary>
        public int setCurrentItem(int view, int[] path, int pathLen)
        {
            if (view != this.currentBOMView)
            {
                this.currentBOMView = view;
            }
            return this.setCurrentItem(null, path, 0, pathLen);
        }

        /// <summary>
        /// Follows the path one level at a time, matching each entry against a node's
        /// BomItemCookie.ItemId. It returns 1 and stores the node in currentNode when all pathLen
        /// entries match, and returns 0 as soon as a level has no match.
        /// </summary>
        private int setCurrentItem(TreeListNode parentNode, int[] path, int pathIndex, int pathLen)
        {
            TreeList list = this.GetView(this.currentBOMView);
            TreeListNodes nodes = (parentNode == null) ? list.Nodes : parentNode.Nodes;
            if ((nodes != null) && (nodes.Count > 0))
            {
                int count = nodes.Count;
                for (int i = 0; i < count; i++)
                {
                    // Every node's Tag is expected to be a BomItemCookie; for path {4, 9} with
                    // pathLen 2, the node with id 4 is found first and then its child with id 9.
                    if ((nodes[i].Tag as BomItemCookie).ItemId == path[pathIndex])
                    {
                        pathIndex++;
                        if (pathIndex == pathLen)
                        {
                            this.currentNode = nodes[i];
                            return 1;
                        }
                        return this.setCurrentItem(nodes[i], path, pathIndex, pathLen);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Reloads the selected view from the handler while keeping the selected tab and the
        /// vertical scroll position. m_bIsRefreshingBOM makes nested calls do nothing until the
        /// refresh ends.
        /// </summary>
        public void RefreshBOM(bool bSuspendTabMarking)
        {
            if (!this.m_bIsRefreshingBOM)
            {
                this.m_bIsRefreshingBOM = true;
                if (bSuspendTabMarking)
                {
                    // Tab marking is suppressed only when asked for, and it is switched back on
                    // once the data has been reloaded.
                    this.m_bSuspendTabMarking = true;
                }
                int nSelectedTab = this.tabControl1.SelectedIndex;
                TreeListBlockSelector currentView = this.GetView(this.tabControl1.SelectedIndex);
                currentView.Cursor = Cursors.WaitCursor;
                currentView.SaveVertScrollPosition();
                this.messageHandler.RefreshViewData(currentView.getSchemeIdIndex());
                currentView.Cursor = Cursors.Default;
                this.m_bSuspendTabMarking = false;
                // The tab index read before the reload is applied again afterwards.
                this.tabControl1.SelectedIndex = nSelectedTab;
                this.updateVisibleFactoryMember();
                // An empty view on a tab above 0 gets its sort, virtual-component and renumber
                // buttons updated, which disables sort and virtual-component.
                if ((this.tabControl1.SelectedIndex > 0) && (currentView.Nodes.Count == 0))
                {
                    this.updateSortButton();
                    this.updateVirtualComponentButton();
                    this.updateRenumberButton();
                }
                currentView.Refresh();
                this.m_bIsRefreshingBOM = false;
                // The scroll position is restored after the refresh flag is cleared.
                currentView.RestoreVertScrollPosition(true);
            }
        }

        /// <summary>
        /// Returns 1 when the view has any factory-member column and 0 otherwise; a negative
        /// viewIndex means the selected tab.
        /// </summary>
        public int hasFactoryMemberColumn(int viewIndex)
        {
            bool hasFactoryCol = false;
            int index = (viewIndex >= 0) ? viewIndex : this.tabControl1.SelectedIndex;
            foreach (TreeListColumn col in this.GetView(index).Columns)
            {
                if (this.isFactoryMemberColumn(col))
                {
                    hasFactoryCol = true;
                    break;
                }
            }
            return !hasFactoryCol ? 0 : 1;
        }

        /// <summary>
        /// A factory-member column is one that relatedColumnName links to "Item Quantity" or "Total
        /// Quantity" but whose FieldName is not exactly that base name.
        /// </summary>
        private bool isFactoryMemberColumn(TreeListColumn scol)
        {
            string fieldname = scol.FieldName;
            bool retval = false;
            if (BOMTreeTools.relatedColumnName(scol, "Item Quantity") && (fieldname.CompareTo("Item Quantity") != 0))
            {
                retval = true;
            }
            if (!retval && (BOMTreeTools.relatedColumnName(scol, "Total Quantity") && (fieldname.CompareTo("Total Quantity") != 0)))
            {
                retval = true;
            }
            return retval;
        }

        /// <summary>
        /// True when the column's FieldName contains the member name anywhere; an empty member name
        /// gives false.
        /// </summary>
        private bool isColumnForFactoryMember(TreeListColumn scol, string memberName)
        {
            bool retval = false;
            if (memberName.Length == 0)
            {
                return false;
            }
            if (scol.FieldName.IndexOf(memberName) < 0)
            {
                retval = false;
            }
            else
            {
                retval = true;
            }
            return retval;
        }

        /// <summary>
        /// For factory BOMs, asks the handler to add member columns at the positions of the visible
        /// quantity columns, then removes the plain "Item Quantity" and "Total Quantity" columns.
        /// For other BOMs it returns false and changes nothing.
        /// </summary>
        public bool RestoreFactoryMemberColumns(int viewIndex)
        {
            if (!this.messageHandler.IsFactoryBOM())
            {
                return false;
            }
            this.m_removedVisibleColumnList.Clear();
            TreeListColumnCollection columns = this.GetView(viewIndex).Columns;
            this.initializeVisibleColumnList(columns);
            this.debugVisibleColumnList("RestoreFactoryMemberColumns - VisibleColumns", "fixPersisted_Start");
            int oIndex = -1;
            int oFactoryIndex = -1;
            bool bFoundIQ = false;
            bool bFoundTQ = false;
            // oIndex and oFactoryIndex receive the visible positions of the item and total
            // quantity columns; they stay -1 when no such column is found.
            this.hasVisibleRelatedColumn("Item Quantity", ref oIndex, ref bFoundIQ);
            this.hasVisibleRelatedColumn("Total Quantity", ref oFactoryIndex, ref bFoundTQ);
            this.debugVisibleColumnList("RestoreFactoryMemberColumns - VisibleColumns", "fixPersisted_PostSwap");
            bool bSavedInUpdateView = this.bInUpdateView;
            this.bInUpdateView = true;
            this.messageHandler.AddAssmFactoryMemberColumns(viewIndex, oIndex, oFactoryIndex);
            IComparer comparer = new columnVisiblePositionComparer();
            this.m_visibleColumnList.Sort(comparer);
            // At most two columns can match, the two base quantity columns, so the scan stops
            // after removing both.
            int columnDecrement = 2;
            int colCount = columns.Count;
            for (int i = 0; (i < colCount) && (columnDecrement > 0); i++)
            {
                bool match = false;
                TreeListColumn column = columns[i];
                if (BOMTreeTools.relatedColumnName(column, "Item Quantity") && (column.FieldName.CompareTo("Item Quantity") == 0))
                {
                    match = true;
                }
                if (!match && (BOMTreeTools.relatedColumnName(column, "Total Quantity") && (column.FieldName.CompareTo("Total Quantity") == 0)))
                {
                    match = true;
                }
                if (match)
                {
                    // Only a match whose VisibleIndex is greater than 0 goes on the
                    // removed-visible list; a hidden match, or one at position 0, is removed from
                    // the columns but not from the visible list.
                    if (columns[i].VisibleIndex > 0)
                    {
                        this.m_removedVisibleColumnList.Add(column);
                    }
                    if (column.SortOrder != SortOrder.None)
                    {
                        column.SortOrder = SortOrder.None;
                    }
                    columns.RemoveAt(i);
                    columnDecrement--;
                    // Stepping i and colCount back after RemoveAt makes the scan check the column
                    // that moved into slot i.
                    i--;
                    colCount--;
                }
            }
            this.removeVisibleColumns(this.m_removedVisibleColumnList);
            this.updateVisibleColumnIndices();
            this.bInUpdateView = bSavedInUpdateView;
            this.debugVisibleColumnList("RestoreFactoryMemberColumns - VisibleColumns", "RestoreFactoryMemberColumns_AfterRemovedColumns");
            this.clearVisibleColumnList();
            this.m_removedVisibleColumnList.Clear();
            // The shown factory member is refreshed only when view 1 changed while tab 1 is
            // selected.
            if ((viewIndex == 1) && (this.getSelectedTab() == 1))
            {
                this.updateVisibleFactoryMember();
            }
            return true;
        }

        /// <summary>
        /// Removes the factory-member columns from a view and asks the handler to put the standard
        /// quantity columns back at matching positions. Returns true only when columns were
        /// removed.
        /// </summary>
        private bool RemoveFactoryColumns(int viewIndex)
        {
            bool dirty = false;
            this.m_removedVisibleColumnList.Clear();
            TreeList list = this.GetView(viewIndex);
            TreeListColumnCollection columns = list.Columns;
            this.initializeVisibleColumnList(columns);
            this.debugVisibleColumnList("RemoveFactoryColumns - VisibleColumns", "fixPersisted_Start");
            int oIndex = -1;
            int oFactoryIndex = -1;
            bool bFoundIQ = false;
            bool bFoundTQ = false;
            bool sawIQCol = this.hasVisibleRelatedColumn("Item Quantity", ref oIndex, ref bFoundIQ);
            bool sawTQCol = this.hasVisibleRelatedColumn("Total Quantity", ref oFactoryIndex, ref bFoundTQ);
            bool haveFactoryInfo = false;
            // If a visible related column was found, factory columns count as present when that
            // search left its bFound flag false; with no related column visible, any
            // factory-member column in the view counts.
            if (sawIQCol | sawTQCol)
            {
                haveFactoryInfo = (sawIQCol && !bFoundIQ) || (sawTQCol && !bFoundTQ);
            }
            else
            {
                haveFactoryInfo = this.hasFactoryMemberColumn(viewIndex) == 1;
            }
            bool bSavedInUpdateView = this.bInUpdateView;
            this.bInUpdateView = true;
            if (haveFactoryInfo)
            {
                this.debugVisibleColumnList("RemoveFactoryColumns - VisibleColumns", "fixPersisted_PostSwap");
                // Positions are corrected only when both quantity groups are visible; bFCMFirst is
                // true when the total-quantity group starts before the item-quantity group.
                bool bLiveSearch = sawIQCol & sawTQCol;
                bool bFCMFirst = oFactoryIndex < oIndex;
                int tVCMatches = 0;
                int oCount = columns.Count;
                list.BeginSort();
                for (int i = 0; i < oCount; i++)
                {
                    if (this.isFactoryMemberColumn(columns[i]))
                    {
                        TreeListColumn column = columns[i];
                        if (column.VisibleIndex >= 0)
                        {
                            this.m_removedVisibleColumnList.Add(column);
                            if (bLiveSearch)
                            {
                                if (bFCMFirst)
                                {
                                    // Counts the total-quantity member columns placed before
                                    // oIndex, because removing them moves the item-quantity
                                    // position left.
                                    if ((column.VisibleIndex < oIndex) && BOMTreeTools.relatedColumnName(column, "Total Quantity"))
                                    {
                                        tVCMatches++;
                                    }
                                }
                                else if ((column.VisibleIndex < oFactoryIndex) && BOMTreeTools.relatedColumnName(column, "Item Quantity"))
                                {
                                    tVCMatches++;
                                }
                            }
                            column.VisibleIndex = 0xf423f;
                        }
                        if (columns[i].SortOrder != SortOrder.None)
                        {
                            columns[i].SortOrder = SortOrder.None;
                        }
                        // Each removal shifts the next column into slot i, so i and oCount are
                        // stepped back to check that column too.
                        columns.Remove(columns[i]);
                        i--;
                        oCount--;
                        dirty = true;
                    }
                }
                list.EndSort();
                if (bLiveSearch)
                {
                    if (bFCMFirst)
                    {
                        // The position moves left by one less than the count; for example, oIndex
                        // 5 with three counted columns becomes 3, and with none it becomes 6.
                        oIndex -= tVCMatches - 1;
                    }
                    else
                    {
                        oFactoryIndex -= tVCMatches - 1;
                    }
                }
                IComparer comparer = new columnVisiblePositionComparer();
                // The visible list is sorted by position before the handler call and sorted again
                // after it, before the removed columns are taken out.
                this.m_visibleColumnList.Sort(comparer);
                this.messageHandler.RestoreStdQtyColumns(viewIndex, oIndex, oFactoryIndex);
                IComparer comparer2 = new columnVisiblePositionComparer();
                this.m_visibleColumnList.Sort(comparer2);
                this.removeVisibleColumns(this.m_removedVisibleColumnList);
                this.debugVisibleColumnList("RemoveFactoryColumns - VisibleColumns", "fixPersisted_AfterRemovedColumns");
            }
            else
            {
                dirty = false;
            }
            // Visible indices are updated and bInUpdateView set back on both branches, and the
            // shared lists are emptied before returning.
            this.updateVisibleColumnIndices();
            this.bInUpdateView = bSavedInUpdateView;
            this.clearVisibleColumnList();
            this.m_removedVisibleColumnList.Clear();
            return dirty;
        }
    }
}
