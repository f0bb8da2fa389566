/*
 * Connects the BOM form's tree-list, tab, toolbar and popup events to messageHandler, and builds
 * context-menu items that messageHandler supplies at run time. Tree events such as sorting,
 * expanding, column visibility, width and tab changes turn nodes into index paths with ItemToPath
 * or ItemToPathFull and pass them to messageHandler. Many handlers do nothing while bInUpdateView
 * is set. PopulateSubnodes and populateColumn set currentBOMView, currentParentNode or currentNode
 * before calling messageHandler, so those values describe the target during the call. Custom menus
 * are rebuilt in order: PreRequestCustomContextMenu detaches and clears, AddCustomContextMenuItem
 * adds each entry (parents first), and PostRequestCustomContextMenu links the entries into five
 * cached popup menus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Linq;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using TL = DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraTreeList.Localization;

using Autodesk.LorsaLio;
using Autodesk.UiaSupport;
using System.Resources;
using DallaNo.Properties;

namespace DallaNo
{
	public partial class GlobalBOM : DallaNo.GBResizableForm
	{
		#region Delegate event interface methods

		/// <summary>
		/// Sort comparer for the tree. Columns whose Tag is "2" to "5" compare numerically through
		/// messageHandler, and every other column is compared by messageHandler using a property
		/// name. If either value is null, e.Result is left as it was. When the values tie on the
		/// last sorted column, item order decides.
		/// </summary>
		void compareNodeValues(object sender, CompareNodeValuesEventArgs e)
		{
            TreeList tree = sender as TreeList;
            // Tag holds the type string that appendColumns stores, so every column reaching this
            // handler needs a non-null Tag.
            if(e.Column.Tag.ToString() == "2" || e.Column.Tag.ToString() == "3" || e.Column.Tag.ToString() == "4" || e.Column.Tag.ToString() == "5" ) 
			{
				if(e.NodeValue1 != null && e.NodeValue2 != null)
				{
                    e.Result = messageHandler.CompareNumericCustomIProperty(e.NodeValue1.ToString(), e.NodeValue2.ToString());
                }
            }
            else
			{
				if(e.NodeValue1 != null && e.NodeValue2 != null) 
				{
                    // Check for either "Item Quantity" or "Total Quantity" and need to pass these to the compare.
                    var propertyName = e.Column.FieldName;
                    // A column tied to a quantity column is compared under the name "Item
                    // Quantity" or "Total Quantity" instead of its own FieldName.
                    if (BOMTreeTools.relatedColumnName(e.Column, "Item Quantity"))
                    {
                        propertyName = "Item Quantity";
                    }
                    else if (BOMTreeTools.relatedColumnName(e.Column, "Total Quantity"))
                    {
                        propertyName = "Total Quantity";
                    }
                    e.Result = messageHandler.CompareValues(getSchemeIdIndex(), e.NodeValue1.ToString(), e.NodeValue2.ToString(), propertyName);
				}
            }
            if (e.Result == 0)
            {
                // Only the last sort column applies the item-order tie-break, so a tie on an
                // earlier column still lets the later sort columns decide.
                if (e.Column.SortIndex == tree.SortedColumnCount - 1)
                {
                    // use item order as final sorting criteria, while item look equal sorted by letters, i.e, item order is A,B in BOM, the first level sort result is B,A
                    int order1 = e.Node1 != null ? BOMTreeTools.getItemOrder(e.Node1) : 0;
                    int order2 = e.Node2 != null ? BOMTreeTools.getItemOrder(e.Node2) : 0;
                    // Worked example: orders 3 and 5 give -1 in ascending order and 1 in
                    // descending order; orders 7 and 2 give -1 in descending order and 1 in
                    // ascending order. Equal orders leave the result at 0.
                    if (order1 < order2)
                    {
                        e.Result = e.SortOrder == System.Windows.Forms.SortOrder.Ascending ? -1 : 1;
                    }
                    else if(order1 > order2)
                    {
                        e.Result = e.SortOrder == System.Windows.Forms.SortOrder.Descending ? -1 : 1;
                    }
                }
            }
		}

        /// <summary>
        /// Children are loaded lazily, just before a node expands.
        /// </summary>
        void BeforeNodeExpand(object sender, BeforeExpandEventArgs e)
		{
			PopulateSubnodes(e.Node);
		}

		/// <summary>
		/// Loads a node's children through messageHandler.ExpandItem. A null node, or one that
		/// already has children, returns at once, so each node is filled only once. Outside an
		/// update view, this method picks the selected tab and wraps the call in
		/// BeginUnboundLoad/EndUnboundLoad itself. Inside an update view it reuses the caller's
		/// currentBOMView and load bracket.
		/// </summary>
		public void PopulateSubnodes(TreeListNode node)
		{
			if(node == null || node.Nodes.Count > 0) 
			{
				return;
			}

            // Computed once, so the opening and closing load brackets always match each other.
            bool notInUpdateView = !bInUpdateView;
            if (notInUpdateView)
            {
                currentBOMView = this.tabControl1.SelectedIndex;
            }
            // currentParentNode points at the expanding node only while ExpandItem runs and is
            // cleared straight after.
            currentParentNode = node;
            var treeList = GetView(currentBOMView);
            if (notInUpdateView)
            {
                treeList.BeginUnboundLoad();
            }
            // The full path from the root identifies the item to messageHandler.
            int[] itemPath = treeList.ItemToPathFull(node);
            var cookie = node.Tag as BomItemCookie;
            // Model data is requested only when the node has a cookie, the view's
            // viewInShowModelData is above 0, and the row is not drawn in the disabled style.
            bool showModelData = false;
            if (cookie != null)
            {
                // We don't show model data in certain cases... no need to retrieve and update.
                if (treeList.viewInShowModelData > 0 && !BOMTreeTools.isDisabledRowStyle(cookie))
                {
                    showModelData = true;
                }
            }
            messageHandler.ExpandItem(currentBOMView, itemPath, showModelData);
            currentParentNode = null;
            if (notInUpdateView)
            {
                treeList.EndUnboundLoad();
                // -1 marks that no view is being filled.
                currentBOMView = -1;
            }
		}

		/// <summary>
		/// Stores the expanded state (1 or 0) as item state 1 for the current scheme. Expansions
		/// made during an update view are ignored.
		/// </summary>
		void AfterNodeExpandCollapse(object sender, NodeEventArgs e)
		{
            // BOM need to be expanded or collapsed.  Otherwise, there will be dirty flag to be set.
			if(bInUpdateView)
			{
                return;
            }
			uint expanded = (uint)(e.Node.Expanded == true ? 1 : 0);
			var treeList = sender as TreeListBlockSelector;
			setItemState(treeList, e.Node, getSchemeIdIndex(), 1, expanded);

            // When best fit is on, the columns are refitted after every expand or collapse,
            // because newly visible rows can change the widths.
            if (bestFitAllColumns)
			{
				treeList.BestFitColumns(false);
			}
		}
        /// <summary>
        /// Nodes whose cookie reports Overrides get a LightCyan fill. The fill spans the
        /// select-image rectangle widened by the state-image width, and the default drawing is then
        /// painted on top of it. The handler reads node.Tag as a BomItemCookie without a null
        /// check.
        /// </summary>
        private void OnCustomDrawNodeImages(object sender, CustomDrawNodeImagesEventArgs e)
        {
            var node = e.Node;
            var bom_item_cookie = node.Tag as BomItemCookie;

            // Draw a colored background for control/assembly nodes displaying overridden properties
            if (bom_item_cookie.Overrides)
            {
                var bounds = e.SelectRect;
                // for text nodes draw through both item name and state cell
                bounds.Width += e.StateRect.Width;
                e.Cache.FillRectangle(e.Cache.GetSolidBrush(Color.LightCyan), bounds);
            }
            e.DefaultDraw();
        }

        /// <summary>
        /// The UI Automation invoke event is raised, and its recording is awaited, before the form
        /// closes.
        /// </summary>
        private async void doneButton_Click(object sender, System.EventArgs e)
		{
            SendUiaInvokeEvent(sender as System.Windows.Forms.Button);
            await UIASupport.SyncRecordingEvent();
            Close();
        }

        private void ExportLayouts_Click(object sender, System.EventArgs e)
        {
            SendUiaInvokeEvent(sender as System.Windows.Forms.Button);

            // Accelerator usage happens as soon as key is pressed, so we need to let prior events for fall through.
            ((Button)sender).BeginInvoke(new MethodInvoker(() =>
            {
                // When the export dialog returns, focus goes back to the tree of the selected tab.
                messageHandler.ExportLayouts(Handle);
                GetView(getSelectedTab()).Focus();
            }));
        }

        private void ImportLayouts_Click(object sender, System.EventArgs e)
        {
            SendUiaInvokeEvent(sender as System.Windows.Forms.Button);

            // Accelerator usage happens as soon as key is pressed, so we need to let prior events for fall through.
            ((Button)sender).BeginInvoke(new MethodInvoker(() =>
            {
                // When the import dialog returns, focus goes back to the tree of the selected tab.
                messageHandler.ImportLayouts(Handle);
                GetView(getSelectedTab()).Focus();
            }));
        }

        private void bomHelpButton_Click(object sender, System.EventArgs e)
		{
            SendUiaInvokeEvent(sender as System.Windows.Forms.Button);

            messageHandler.ShowHelpInfo();
		}

		/// <summary>
		/// Runs when the tab changes. It discards customization on every other tab, clears any view
		/// that was showing model data, syncs the factory member for factory BOMs, refreshes the
		/// BOM if needed, and then resets focus, selection, editors and toolbar for the new tab.
		/// </summary>
		private void selectedIndexChanged(object sender, System.EventArgs e)
		{
			TabControl tab = sender as System.Windows.Forms.TabControl;

            // -1 means no tab is selected, so nothing is updated.
            if (tab.SelectedIndex < 0)
			{
                Debug.Print("BOM refreshed when no tab is selected.");
                return;
            }

            int origBOM = 0;
			// origBOM keeps the first non-zero viewInShowModelData found on an unselected tab.
			// That value is then used as a view index.
			for (int i = 0; i < tab.Controls.Count; ++i)
			{
				if (i != tab.SelectedIndex)
				{
				    TreeListBlockSelector t = GetView(i);
				    if (origBOM == 0)
				    {
				        origBOM = t.viewInShowModelData;
				    }
				    t.DestroyCustomization();
                }
			}
            int schemeIndex = tab.SelectedIndex;
            // A view that was showing model data forces its data to be cleared and a full
            // RefreshBOM(false). Otherwise the tab is refreshed only if it was marked, and the
            // mark is then cleared.
            bool changingTab = origBOM > 0;
            if (origBOM > 0)
            {
                TreeListBlockSelector treeList = GetView(origBOM);
                treeList.ClearNodeIDs();
                treeList.viewInShowModelData = 0;
            }

            if (messageHandler.IsiComponentFactoryBOM())
            {
                if (schemeIndex == 0)
                {
                    string activeFactoryMember = string.Empty;
                    messageHandler.GetActiveFactoryMember(out activeFactoryMember);
                    int activeMemberIndex = 0;
                    var container = this.repositoryItemImageComboBox1;
                    // Finds the combo item whose value equals the active factory member. If
                    // nothing matches, the index runs past the end and is clamped to the last
                    // item: with 3 items and no match, activeMemberIndex is 3 and index becomes 2.
                    foreach (ImageComboBoxItem item in container.Items)
                    {
                        if (activeFactoryMember.CompareTo(item.Value.ToString()) == 0)
                        {
                            break;
                        }
                        activeMemberIndex++;
                    }
                    int index = activeMemberIndex < container.Items.Count ? activeMemberIndex : container.Items.Count - 1;
                    var value = container.Items[index];
                    // Setting a different EditValue triggers the combo's change handling. When the
                    // value is already equal, updateVisibleFactoryMember is called directly
                    // instead.
                    if (this.factoryMemberComboBox.EditValue.ToString().CompareTo(value.Value.ToString()) != 0)
                    {
                        this.factoryMemberComboBox.EditValue = value.Value;
                    }
                    else
                    {
                        // since onSelectedValue_Change not called in this case, we should updated related info.
                        updateVisibleFactoryMember();
                    }
                }
                else
                {
                    updateVisibleFactoryMember();
                }
            }

            TreeListBlockSelector view = GetView(tab.SelectedIndex);
            if (changingTab)
            {
                messageHandler.ClearModelData();
                RefreshBOM(false);
            }
            else if (IsTabMarkedForRefresh(view.getSchemeIdIndex()))
            {
				RefreshBOM(true);
				MarkTabForRefresh(view.getSchemeIdIndex(), false);
			}
			
            view.Focus();
            TreeListBlockSelector.selectedIndexChanged(view);
            if (bestFitAllColumns)
            {
                view.BestFitColumns(false);
            }
			// Selection, the node cache and the cell editors are rebuilt for the newly shown view.
			// The editors are built for the focused node.
			view.BuildSelection();
            view.ClearCachedNodes();
            view.UpdateCellEditors(view.NodeWithFocus);
            view.AllowDrop = true;
            updateBOMToolbarButtons();

		}

		/// <summary>
		/// Ignored during an update view. On any selected tab, the formula bar and block focus are
		/// refreshed. The renumber and model-data buttons are updated only for tabs after the first
		/// one.
		/// </summary>
		public void selectionChanged(object sender, System.EventArgs e)
		{
			if(!bInUpdateView)
			{
				if (tabControl1.SelectedIndex >= 0)
				{
                    UpdateFormulabarEditbox();
					GetView(tabControl1.SelectedIndex).CheckFocusedCellInBlock();
				}
            }
            if (!bInUpdateView)
            {
                if (tabControl1.SelectedIndex > 0)
                {
                    updateRenumberButton();
                    updateShowClearModelDataButton();
                }
            }
		}

		/// <summary>
		/// A change in a column's visibility marks the tab's layout as changed and reports the
		/// column's new visible index to messageHandler. When messageHandler returns 1, a shown or
		/// hidden thumbnail switches the row height between medThumbnailHeight and -1. A newly
		/// shown column, other than "Item Order", has its cells filled later through BeginInvoke,
		/// after this event finishes.
		/// </summary>
		private void columnChanged(object sender, DevExpress.XtraTreeList.ColumnChangedEventArgs e)
		{
            if (bInUpdateView == false && messageHandler != null)
			{
                var tree = sender as TreeListBlockSelector;
                m_layoutsChanged[tabControl1.SelectedIndex] = true;
				var column = e.Column;

                int hiddenAttribute = messageHandler.ChangeColumnVisibility(tabControl1.SelectedIndex, column.FieldName, column.VisibleIndex, Convert.ToInt32(column.Tag.ToString()));
                if (hiddenAttribute == 1) 
				{
                    // Handle Thumbnail visibility/size.
					if (column.FieldName == "Thumbnail")
					{
						tree.RowHeight = column.VisibleIndex >= 0 ? medThumbnailHeight : -1;
					}
					if (column.VisibleIndex >= 0 && column.FieldName != "Item Order")
					{
                        BeginInvoke(new PopulateColumnCellsDelegate(this.PopulateColumnCells), column);
                    }
				}
			}
		}

		/// <summary>
		/// Fills one column's cells for every node through populateColumn, inside a single
		/// unbound-load bracket. currentBOMView is set to the selected tab and is not reset
		/// afterwards. m_bSuspendBestFit is true only while the one column is best-fitted.
		/// </summary>
		private void PopulateColumnCells(TreeListColumn column)
		{
            TreeListBlockSelector treeList = column.TreeList as TreeListBlockSelector;
            if (treeList == null)
            {
                return;
            }
            TreeListNodes nodes = treeList.Nodes;
			int nodeCount = nodes.Count;
			if (nodeCount > 0)
			{
                treeList.BeginUnboundLoad();
                currentBOMView = this.tabControl1.SelectedIndex;
                for (int i = 0; i < nodeCount; i++)
				{
					populateColumn(treeList, nodes[i], column);
				}

                treeList.EndUnboundLoad();
                if (bestFitAllColumns)
                {
                    m_bSuspendBestFit = true;
                    column.BestFit();
                    m_bSuspendBestFit = false;
                }
                // If asking for an external property, other properties might change.  We need to call change editor to reset the changed properties.
                if (column.FieldName == "Material" || column.FieldName == "Base Unit" || column.FieldName == "Base Quantity")
                {
                    treeList.UpdateCellEditors(treeList.NodeWithFocus);
                }
            }
		}

		/// <summary>
		/// Manual resizing marks the tab's layout as changed. For the thumbnail column, the width
		/// sets the row height, capped by the maximum: a width of 120 with a maxThumbnailHeight of
		/// 64 gives 64-high rows.
		/// </summary>
		private void columnWidthChanged(object sender, DevExpress.XtraTreeList.ColumnChangedEventArgs e)
		{
            if (bInUpdateView == false)
			{
				m_layoutsChanged[tabControl1.SelectedIndex] = true;
                var tree = sender as TreeListBlockSelector;
				var column = e.Column;
			    if(column.FieldName == "Thumbnail")
				{
					// Do not allow tall thumbnail rows...so restrict row height to the maximum thumbnail height.
					tree.RowHeight = Math.Min(column.Width, maxThumbnailHeight);
				}
                // Since Best Fit is very compute intensive ...
                // don't do it if the column width has been changed....that would end up recomputing the cell widths everytime we
                // manually resize a column.
                else if (bestFitAllColumns)
                {
                    // Turn off Best Fit Columns if we are manually modifying the column widths...
                    // so they don't keep their automatically best fit values.
                    bestFitAllColumns = false;
                }
			}
		}

		/// <summary>
		/// Depth-first walk over the node and its subtree. currentNode is set before each
		/// PopulateColumnValue call, so it always names the node being filled. The column Tag must
		/// parse as an integer.
		/// </summary>
		private void populateColumn(TreeListBlockSelector treeList, TL.Nodes.TreeListNode node, TreeListColumn column)
		{
            currentNode = node;
            int[] item_path = treeList.ItemToPath(node);
            this.messageHandler.PopulateColumnValue(currentBOMView, item_path, column.FieldName, Convert.ToInt32(column.Tag.ToString()));
            int numSubnodes = node.Nodes.Count;
			for (int i = 0; i < numSubnodes; i++)
			{
				populateColumn(treeList, node.Nodes[i], column);
			}
		}

		private void tabControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A right-click with no modifier keys shows the view-options menu at the mouse, but
			// only when the scheme index is above 0. The menu's buttons are updated after it is
			// shown.
			if (e.Button == System.Windows.Forms.MouseButtons.Right && Control.ModifierKeys == Keys.None && (getSchemeIdIndex() > 0))
			{
				viewOptionsContextMenu.ShowPopup(Control.MousePosition);
				updateViewOptionsButtons();
			}
		}

		private void tabControl_MouseClick(object sender, MouseEventArgs e)
		{
			var control = sender as TabControl;
            if (control == null)
			{
				return;
			}

			// The tab click is reported only when UI Automation clients are listening and a
			// provider exists. Example message: a right-click on tab 2 with no modifiers gives
			// "MouseClick:Right:None:2".
			if(UiaCoreProviderApi.UiaClientsAreListening() && this.Provider != null)
			{
				string msg = string.Format("MouseClick:{0}:{1}:{2}", e.Button.ToString(), Control.ModifierKeys.ToString(), control.SelectedIndex);
				AutomationElementInfo elementInfo = ElementInfoHelper.GetAutomationElementInfoFromHandle(control.Handle, this.Handle);
				//Raise a custom automation event
				ElementInfoHelper.RaiseCustomAutomationEvent(this.Provider, Autodesk.Ipc.Interop.UiaConstants.UiaPropertyId.UIA_ValueValuePropertyId, msg, elementInfo);
			}
		}

		private void bomUnitPopupOK_Click(object sender, System.EventArgs e)
		{
            // Closes the unit popup and ends editing of the focused cell.
            this.bomUnitPopupContainerEdit.PopupControl.OwnerEdit.ClosePopup();
            GetView(tabControl1.SelectedIndex).CloseEditor();
		}

		private void bomUnitPopupCancel_Click(object sender, System.EventArgs e)
		{
            this.bomUnitPopupContainerEdit.PopupControl.OwnerEdit.ClosePopup();
            // Cancel runs the same two steps as OK.
            GetView(tabControl1.SelectedIndex).CloseEditor();
		}

		private void bomUnitPopupTree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// OK is enabled only for a leaf node that is not at the top level. A node with a
			// parent and no children enables it; a root node or any node with children disables
			// it.
			if(e.Node != null && e.Node.Parent != null && e.Node.FirstNode == null)
			{
				bomUnitPopupOK.Enabled = true;
			}
			else 
			{
				bomUnitPopupOK.Enabled = false;
			}
		}

		private void bomParamPopupOK_Click(object sender, System.EventArgs e)
		{
            // Closes the parameter popup and ends editing of the focused cell.
            this.bomParamPopupContainerEdit.PopupControl.OwnerEdit.ClosePopup();
            GetView(tabControl1.SelectedIndex).CloseEditor();
		}

		private void bomParamPopupCancel_Click(object sender, System.EventArgs e)
		{
            this.bomParamPopupContainerEdit.PopupControl.OwnerEdit.ClosePopup();
            // Cancel runs the same two steps as OK.
            GetView(tabControl1.SelectedIndex).CloseEditor();
		}

		private void bomParamPopupTree_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			// Same rule as the unit tree: only a non-root node with no children can be confirmed.
			if(e.Node != null && e.Node.ParentNode != null && e.Node.Nodes.Count == 0)
			{
				bomParamPopupOK.Enabled = true;
			}
			else
			{
				bomParamPopupOK.Enabled = false;
			}
		}

        /// <summary>
        /// The formula is read only when the focused cell is editable and the selected block spans
        /// one column (Left equals Right). A return of 1 from FormulaFromFocusedCell enables both
        /// the edit box and the builder. Any other result disables them and empties the box.
        /// </summary>
        public void UpdateFormulabarEditbox()
        {
            int editable = 0;
            string formula = string.Empty;
            var treeList = GetView(tabControl1.SelectedIndex);
            if (treeList.FocusedCellEditable() && treeList.SelectedBlock.Left == treeList.SelectedBlock.Right)
            {
                editable = treeList.FormulaFromFocusedCell(out formula);
            }
            
            if (editable == 1)
            {
                this.FormulabarEditbox.Enabled = true;
                this.FormulaBuilder.Enabled = true;
                FormulabarEditbox.EditValue = formula;
            }
            else
            {
                this.FormulabarEditbox.Enabled = false;
                this.FormulaBuilder.Enabled = false;
                FormulabarEditbox.EditValue = string.Empty;
            }
        }

        private void Formula_HiddenEditor(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var treeList = GetView(tabControl1.SelectedIndex);
            // Pushes the edit-box text into the focused cell's editor. EditValue is expected to be
            // non-null here.
            string formula = FormulabarEditbox.EditValue.ToString();
            treeList.EditValueShowingEditor(formula);
        }

        /// <summary>
        /// Opens the formula builder for the focused cell. The parameter is treated as global when
        /// the cell's style is named "bomPropertiesOverride". The BOM editor is disabled while
        /// BuildFormula runs, and the built formula is applied only when the result is 1.
        /// </summary>
        private void FormulaBuilder_ItemClick(object sender, ItemClickEventArgs e)
        {
            string formula;
            string builtFormula = string.Empty;
            var treeList = GetView(tabControl1.SelectedIndex);
            var path = treeList.ItemToPath(treeList.NodeWithFocus);
            var focusedColumn = treeList.FocusedColumn;
            var focusedNode = treeList.NodeWithFocus;

            bool globalParam = false;
            if (focusedNode != null && focusedColumn != null)
            {
                AppearanceObject objStyle = treeList.getCellStyle(focusedColumn, focusedNode);
                if (objStyle != null)
                {
                    globalParam = objStyle.Name.ToString() == "bomPropertiesOverride";
                }
            }

            disableBOMEditor();
            treeList.FormulaFromFocusedCell(out formula);

			int result = messageHandler.BuildFormula(getSchemeIdIndex(), path, globalParam, formula, out builtFormula, Handle);
            enableBOMEditor();

            if (result != 1)
                return;

            treeList.AllowEditing = true;
            treeList.EditValueShowingEditor(builtFormula);
        }

		/// <summary>
		/// Adds one column per entry of the parallel arrays, which must be at least as long as
		/// Property. A column is hidden when DefaultView is empty or its position is -1. Otherwise
		/// it is inserted into m_visibleColumnList at that position, and columnIndex goes up by
		/// one. Example: Property "Mass" at position 2 becomes column "treeListMass" at visible
		/// index 2. The Type string becomes the Tag that sorting and population parse. The method
		/// always returns 1.
		/// </summary>
		public int appendColumns(int viewIndex, string[] Property, string[] ReadOnly, string[] Caption, string[] DefaultView, string[] Type, int[] visiblePosition)
		{
			TreeList tree = GetView(viewIndex);
			int count = Property.Length;
			var columns = new TreeListColumn[count];
			for (int i = 0; i < count; i++)
			{
				TreeListColumn column = new TreeListColumn();
				column.Caption = Caption[i];
				column.FieldName = Property[i];
				column.Name = "treeList" + Property[i];
                column.Tag = Type[i];
				if (DefaultView[i] == "" || visiblePosition[i] == -1)
				{
					column.VisibleIndex = -1;
                }
				else
				{
                    m_visibleColumnList.Insert(visiblePosition[i], column);
                    column.VisibleIndex = visiblePosition[i];
					columnIndex++;
                }
                columns.SetValue(column, i);
			}
			tree.Columns.AddRange(columns);

			return 1;
		}

		private void bomFormulaEditor_KeyDown(object sender, KeyEventArgs e)
		{
            // Only Enter is handled, and only while a bar edit item is active. The key is marked
            // handled, grid editing is allowed again, and the bar editor closes.
            if (e.KeyCode != Keys.Enter)
                return;

            if (barManager.ActiveEditItemLink == null)
                return;

            e.Handled = true;
            GetView(tabControl1.SelectedIndex).AllowEditing = true;
            barManager.ActiveEditItemLink.CloseEditor();
        }

        private void hideRowsWith0QtyButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The BOM editor is disabled while messageHandler shows or hides rows with zero
            // quantity, and the toolbar is refreshed afterwards.
            disableBOMEditor();
			messageHandler.DoShowHideRows0Qty(Handle, tabControl1.SelectedIndex);
			enableBOMEditor();
            updateBOMToolbarButtons();
        }

        private void automaticRenumberingButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The BOM editor is disabled while messageHandler toggles automatic renumbering, and
            // the toolbar is refreshed afterwards.
            disableBOMEditor();
			messageHandler.DoAllowAutomaticReNumbering(Handle, tabControl1.SelectedIndex);
			enableBOMEditor();
			updateBOMToolbarButtons();
        }

		#endregion

        public void Tree_SetRowHeight(int height)
        {
            // The scaled value is truncated: 17 at a factor of 1.25 gives 21. The result is
            // applied to every tab's tree.
            height = (int)(height * UIScaleFactoryY);
            _VisitAllTrees(x =>
            {
                x.RowHeight = height;
            });
        }

        public void Tree_SetIndicatorWidth(int width)
        {
            // Scaled horizontally and truncated, then applied to every tab's tree.
            width = (int)(width * UIScaleFactoryX);
            _VisitAllTrees(x =>
            {
                x.IndicatorWidth = width;
            });
        }

        public void Tree_SetTreeLevelWidth(int width)
        {
            // Scaled horizontally and truncated, then applied to every tab's tree.
            width = (int)(width * UIScaleFactoryX);
            _VisitAllTrees(x =>
            {
                x.TreeLevelWidth = width;
            });
        }

        void _VisitAllTrees(Action<TreeListBlockSelector> action)
        {
            // One view per tab page is expected, looked up by the page index.
            int count = tabControl1.TabPages.Count;
            for (int viewIndex = 0; viewIndex < count; viewIndex++)
            {
                var treeList = GetView(viewIndex);
                action(treeList);
            }
        }

        void _SetupPadding()
        {
            // A bottom pad of 32 at 96 DPI becomes 48 at a factor of 1.5. The side and top pads
            // stay at 0.
            int kBottomPadDP96 = 32;
            int bottomPad = (int)(kBottomPadDP96 * UIScaleFactoryY);
            int standardPad = (int)(0 * UIScaleFactoryX);
            Padding = new Padding(standardPad, standardPad, standardPad, bottomPad);
        }

        ImageList BOMImageList
        {
            get
            {
                // Created on first use and cached for the form's lifetime.
                if (bomImageList == null)
                {
                    bomImageList = _CreateBOMImageList(true);
                }
                return bomImageList;
            }
        }

        ImageList UnscaledBOMImageList
        {
            get
            {
                // Created on first use and cached for the form's lifetime.
                if (_UnscaledBomImageList == null)
                {
                    _UnscaledBomImageList = _CreateBOMImageList(false);
                }
                return _UnscaledBomImageList;
            }
        }

        ImageList _CreateBOMImageList(bool bScaled)
        {
            Size imageSize;
            // Scaled images are 16 pixels per axis times the scale factor, so a factor of 1.25
            // gives 20x20. Unscaled images are fixed at 20x20.
            if (bScaled)
            {
                imageSize = new Size((int)(16 * _xScaleFactor), (int)(16 * _yScaleFactor));
            }
            else
            {
                imageSize = new Size(20, 20);
            }

            // Passing this.components adds the list to the form's component container.
            ImageList imageList = new ImageList(this.components);
            ComponentResourceManager manager = new ComponentResourceManager(typeof(GlobalBOM));

            imageList.ImageSize = imageSize;
            imageList.TransparentColor = Color.Magenta;

            // Images are added in the order of _BOMImageIds, so an image's index in the list
            // matches its id's position.
            foreach (var imageName in _BOMImageIds)
            {
                object o = DallaNo.Properties.Images.ResourceManager.GetObject(imageName, Images.Culture);
                imageList.Images.Add((Image)o);
            }
            
            return imageList;
        }

        ImageList _CreateBOMStateImageList()
        {
            ImageList imageList = new ImageList(this.components);
            // State images stay at 16x16 and are not scaled.
            imageList.ImageSize = new Size(16, 16);
            ComponentResourceManager manager = new ComponentResourceManager(typeof(GlobalBOM));

            imageList.TransparentColor = Color.Magenta;

            foreach (var imageName in _BOMStateImageIds)
            {
                object o = DallaNo.Properties.Images.ResourceManager.GetObject(imageName, Images.Culture);
                imageList.Images.Add((Bitmap)o);
            }

            return imageList;
        }

        #region Custom ContextMenu implementation

        // https://docs.devexpress.com/WindowsForms/5220/controls-and-libraries/ribbon/merging-ribbons-and-toolbars?v=16.2&redirect=true

        // content builder
        // https://docs.devexpress.com/WindowsForms/5218/controls-and-libraries/ribbon/ribbon-content-builder/add-and-remove-ribbon-items-using-code-at-run-time

        public void AddCustomContextMenuItem(string parentName, bool containSubItems, string name, string displayname, bool enabled, bool beginGroup)
        {
            // A sub-item is added only if its parent already has a bar item and appears in the
            // current item tree. Otherwise the call is silently dropped, so parents must be added
            // first.
            bool isSubItem = string.IsNullOrEmpty(parentName) == false;
            if (isSubItem)
            {
                BarItem parentMenuItem = null;
                if (m_dictNameToContextMenuItem.TryGetValue(parentName, out parentMenuItem) == false)
                {
                    // we need its created then we can put a sub item onto it.
                    return;
                }
            }
            
            CustomContextMenuItemInfo parentItemInfo = null;
            if (isSubItem)
            {
                parentItemInfo = RecursiveFindCustomContextMenuItemInfo(m_customContextMenuItems, parentName);
                if (parentItemInfo == null)
                {
                    return;
                }
            }

            // A new info entry is made on every call, even when a name repeats, so one name can
            // appear twice and share one bar item.
            var itemInfo = new CustomContextMenuItemInfo(name, beginGroup);
            if (isSubItem == false)
            {
                m_customContextMenuItems.Add(itemInfo);
            }
            else
            {
                parentItemInfo.m_subItems.Add(itemInfo);
            }

            // always store anything the plugins send down so we can clean up.
            BarItem menuItem = null;
            m_dictNameToContextMenuItem.TryGetValue(name, out menuItem);
            if (menuItem == null)
            {
                // New names get a BarSubItem if they hold children, or a clickable BarButtonItem
                // otherwise. Each gets the next Id from a static counter and is cached by name for
                // later requests.
                if (containSubItems)
                {
                    menuItem = new DevExpress.XtraBars.BarSubItem();
                }
                else
                {
                    menuItem = new DevExpress.XtraBars.BarButtonItem();
                    menuItem.ItemClick += CustomContextMenu_ItemClick;
                }
                menuItem.Name = name;
                menuItem.Caption = displayname;
                menuItem.Id = ++s_CustomContextMenuItemId;
                barManager.Items.Add(menuItem);
                m_dictNameToContextMenuItem.Add(name, menuItem);
            }
            // Reuse an existing bar item with the same name rather than creating a duplicate.
            itemInfo.m_barItem = menuItem;

            // The enabled state is refreshed on every call, including for reused items.
            menuItem.Enabled = enabled;
        }

        /// <summary>
        /// Sends the path of each node in the selected block, with the current scheme index, so
        /// messageHandler can supply menu items.
        /// </summary>
        public void RequestCustomContextMenu()
        {
            var tree = GetView(tabControl1.SelectedIndex);

            // Get all the paths to the selected nodes.
            int[][] selection = new int[tree.SelectedBlock.NodeIDs.Length][];

            int idIndex = 0;
            foreach (var nodeId in tree.SelectedBlock.NodeIDs)
            {
                var node = tree.FindNodeByID(nodeId);
                var path = tree.ItemToPath(node);
                selection[idIndex] = path;
                idIndex++;
            }

            messageHandler.RequestCustomContextMenu(getSchemeIdIndex(), selection);
        }

        /// <summary>
        /// Clears the custom menu before a new request. Sub-item links are detached, and any popup
        /// link whose item is in the name cache is removed from the five menus. The bar items stay
        /// cached for reuse.
        /// </summary>
        public void PreRequestCustomContextMenu()
        {
            foreach (var item in m_customContextMenuItems)
            {
                RecursiveRemoveCustomMenuSubItems(item);
            }
            // remove all the custom context menu items from the popup menus.
            RemoveCustomMenuItemsFromPopupMenu(gridCellContextMenu);
            RemoveCustomMenuItemsFromPopupMenu(itemIconContextMenu);
            RemoveCustomMenuItemsFromPopupMenu(rowHeaderContextMenu);
            RemoveCustomMenuItemsFromPopupMenu(qtyEditContextMenu);
            RemoveCustomMenuItemsFromPopupMenu(itemCellContextMenu);

            // Clear off our previous context menu items.
            m_customContextMenuItems.Clear();
        }

        /// <summary>
        /// Child links are attached first, then the top-level items are linked into each popup.
        /// beginGroup adds a separator above an item.
        /// </summary>
        public void PostRequestCustomContextMenu()
        {
            //
            // Add Custom Context Menu items to the various cached popup menus on the grid.
            //
            foreach (var item in m_customContextMenuItems)
            {
                RecursiveAddCustomMenuSubItems(item);
            }

            AddCustomMenuItemsToPopupMenu(gridCellContextMenu);
            AddCustomMenuItemsToPopupMenu(itemIconContextMenu);
            AddCustomMenuItemsToPopupMenu(rowHeaderContextMenu);
            AddCustomMenuItemsToPopupMenu(qtyEditContextMenu);
            AddCustomMenuItemsToPopupMenu(itemCellContextMenu);
        }

        /// <summary>
        /// The clicked item's Name, which is the name it was added under, is sent with the selected
        /// nodes' paths.
        /// </summary>
        private void CustomContextMenu_ItemClick(object sender, ItemClickEventArgs e)
        {
            string itemName = e.Item.Name;

            var tree = GetView(tabControl1.SelectedIndex);

            // Get all the paths to the selected nodes.
            int[][] selection = new int[tree.SelectedNodesCount][];

            int idIndex = 0;
            foreach (var nodeId in tree.SelectedBlock.NodeIDs)
            {
                var node = tree.FindNodeByID(nodeId);
                var path = tree.ItemToPath(node);
                selection[idIndex] = path;
                idIndex++;
            }

            messageHandler.ExecuteCustomContextMenuItem(getSchemeIdIndex(), selection, itemName);
        }

        #region Custom Menu - Helper Methods

        private void AddCustomMenuItemsToPopupMenu(PopupMenu popupMenu)
        {
            foreach (var item in m_customContextMenuItems)
            {
                popupMenu.ItemLinks.Add(item.m_barItem, item.m_beginGroup);
            }
        }

        private void RemoveCustomMenuItemsFromPopupMenu(PopupMenu popupMenu)
        {
            // We build up a list of menu items that we need to remove, then remove them all.  We can't
            // enumerate and remove within a foreach.
            List<BarItemLink> itemsToRemove = new List<BarItemLink>();
            // Gather menu items that need to be removed.
            foreach (BarItemLink link in popupMenu.ItemLinks)
            {
                // Matches against every cached custom bar item.
                if (m_dictNameToContextMenuItem.ContainsValue(link.Item))
                {
                    itemsToRemove.Add(link);
                }
            }
            // Now remove them all...
            foreach (BarItemLink link in itemsToRemove)
            {
                popupMenu.ItemLinks.Remove(link);
            }
        }

        /// <summary>
        /// Depth-first search. The first entry whose name matches wins, and null is returned if
        /// nothing matches.
        /// </summary>
        private CustomContextMenuItemInfo RecursiveFindCustomContextMenuItemInfo(List<CustomContextMenuItemInfo> listItems, string name)
        {
            foreach (var item in listItems)
            {
                if (item.m_name == name)
                {
                    return item;
                }
                if (item.m_subItems.Count > 0)
                {
                    var foundItem = RecursiveFindCustomContextMenuItemInfo(item.m_subItems, name);
                    if (foundItem != null)
                    {
                        return foundItem;
                    }
                }
                
            }
            return null;
        }

        /// <summary>
        /// Only BarSubItem entries take children. Each link is stored in m_barItemLink so
        /// RecursiveRemoveCustomMenuSubItems can detach it later.
        /// </summary>
        private void RecursiveAddCustomMenuSubItems(CustomContextMenuItemInfo itemInfo)
        {
            var subMenu = itemInfo.m_barItem as BarSubItem;
            if (subMenu == null)
            {
                return;
            }
            foreach (var item in itemInfo.m_subItems)
            {
                // Add item too.
                var link = subMenu.AddItem(item.m_barItem);
                item.m_barItemLink = link;
                RecursiveAddCustomMenuSubItems(item);
            }
        }

        /// <summary>
        /// Descendants are detached before each child's own link is removed from its parent.
        /// </summary>
        private void RecursiveRemoveCustomMenuSubItems(CustomContextMenuItemInfo itemInfo)
        {
            var subMenu = itemInfo.m_barItem as BarSubItem;
            if (subMenu == null)
            {
                return;
            }
            foreach (var item in itemInfo.m_subItems)
            {
                RecursiveRemoveCustomMenuSubItems(item);
                subMenu.ItemLinks.Remove(item.m_barItemLink);
            }
        }

        #endregion

        #endregion
    }
}
