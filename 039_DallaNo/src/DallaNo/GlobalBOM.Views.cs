/*
 * Part of the GlobalBOM form, this code lets client code fill and manage the tabbed BOM views
 * through calls that return 1 on success. createView adds a tab that hosts a TreeListBlockSelector
 * and wires its events. Rows are streamed in through beginView, then
 * beginItem/addCell/addEnumCell/endItem for each row, then endView; these calls share
 * currentBOMView, currentNode, currentParentNode, nodesForExpand and bInUpdateView, so they must
 * come in that order. Units, parameters, materials and appearances are filled through similar
 * begin/add/end sequences. Saved layouts are restored and saved, and a snapshot of sort state lets
 * viewLayoutChanged detect user changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraBars;

namespace DallaNo
{
    public partial class GlobalBOM : GBResizableForm
    {
        // ************************ Called by client code
        public int finalInitializeBOM(int n, string member)
        {
            // In factory mode the member combo is filled first and an active member is chosen
            // before any tab is selected.
            if (messageHandler.IsFactoryBOM())
            {
                string activeMember;
                // A non-empty member from the caller wins; an empty string makes the message
                // handler supply the active member.
                if (member.Length > 0)
                {
                    activeMember = member;
                }
                else
                {
                    // If we're the first one - no one told us top switch, we'll use first available member
                    messageHandler.GetActiveFactoryMember(out activeMember);
                }
                // index starts at -1 and is handed to GetNextFactoryMember as the position of the
                // previous member; iActiveIndex stays 0 (the first combo item) when no name
                // matches.
                string strMember = string.Empty;
                int index = -1;
                int iActiveIndex = 0;
                factoryMemberComboBox.BeginUpdate();

                // Each returned name becomes an item whose value is a StringBuilder holding the
                // name, with 49 passed as the image index. The name returned on pass n, counting
                // from zero, is seen while index is n-1, so a match on that pass sets iActiveIndex
                // to n. If several names match, the last one wins.
                while (messageHandler.GetNextFactoryMember(index, out strMember))
                {
                    StringBuilder sb = new StringBuilder(strMember);
                    ImageComboBoxItem item = new ImageComboBoxItem(strMember, sb, 49);
                    repositoryItemImageComboBox1.Items.Add(item);
                    // string.CompareTo is a culture-sensitive comparison, and 0 means the names
                    // are equal.
                    if (activeMember.CompareTo(strMember) == 0)
                    {
                        iActiveIndex = index + 1; // + 1 because the first item is [ALL]
                    }
                    index++;
                }
                // EndUpdate releases the BeginUpdate above, so the combo redraws once after every
                // member has been added.
                factoryMemberComboBox.EndUpdate();

                // This needs to be done first so that we can remove the "Factory Member" 
                // column from the BOM display.
                ImageComboBoxItem cbItem = repositoryItemImageComboBox1.Items[iActiveIndex] as ImageComboBoxItem;
                // Setting EditValue to the item's StringBuilder value selects that member in the
                // combo.
                factoryMemberComboBox.EditValue = cbItem.Value;
            }

            // An out-of-range initial scheme falls back to the first tab. For example, a value of
            // 3 with only two tabs becomes 0, and so does -1.
            if (initialBOMScheme < 0 || initialBOMScheme >= tabControl1.Controls.Count)
            {
                initialBOMScheme = 0;
            }

            // Selecting the tab comes before the toolbar refresh and the editor update, so both
            // work on the view that is now shown.
            tabControl1.SelectedIndex = initialBOMScheme;

            updateBOMToolbarButtons();

            // The focused node's cell editors are refreshed so the editors match the row that has
            // focus in the initial view.
            TreeListBlockSelector tl = GetView(initialBOMScheme);
            tl.UpdateCellEditors(tl.NodeWithFocus);

            return 1;
        }

        /// <summary>
        /// Accepts the filter value but does nothing with it, and always reports success.
        /// </summary>
        public int setMergeDisplayFilter(int n)
        {
            return 1;
        }

        /// <summary>
        /// Clears the unit popup tree; a new unit list is then built with beginUnitCategory and
        /// addUnit.
        /// </summary>
        public int clearUnits(string s)
        {
            bomUnitPopupTree.Nodes.Clear();
            return 1;
        }

        /// <summary>
        /// Adds a top-level category node and remembers it in currentUnitNode, which later addUnit
        /// calls attach to.
        /// </summary>
        public int beginUnitCategory(string s)
        {
            currentUnitNode = bomUnitPopupTree.Nodes.Add(s);
            return 1;
        }

        /// <summary>
        /// Adds a child node under the most recent category, with text like "Meter (m)" for unit
        /// "Meter" and abbreviation "m". It relies on beginUnitCategory having set currentUnitNode
        /// first.
        /// </summary>
        public int addUnit(string unit, string abbr)
        {
            currentUnitNode.Nodes.Add(unit + " (" + abbr + ")");
            return 1;
        }

        /// <summary>
        /// Closes a unit category. No work is needed because each beginUnitCategory call replaces
        /// currentUnitNode.
        /// </summary>
        public int endUnitCategory(string s)
        {
            return 1;
        }

        /// <summary>
        /// Removes every node from the parameter popup tree before a new parameter list is built.
        /// </summary>
        public int clearParameters(string s)
        {

            bomParamPopupTree.ClearNodes();
            return 1;
        }

        public int beginParameterCategory(string s)
        {
            // A category node carries one cell value and a null parent, so it becomes a root node;
            // it is kept as the parent for later addParameter calls.
            currentParameterNode = bomParamPopupTree.AppendNode(new object[] { s }, null);
            return 1;
        }

        public int addParameter(string param, string val)
        {
            // A parameter node fills two cells, name and value, under the current category node.
            TreeListNode node = bomParamPopupTree.AppendNode(new object[] { param, val }, currentParameterNode);
            return 1;
        }

        public int endParameterCategory(string s)
        {
            return 1;
        }

        /// <summary>
        /// Empties the material combo and opens a batch update; endMaterials must follow to close
        /// it, with addMaterial calls in between.
        /// </summary>
        public int beginMaterials(string s)
        {
            ComboBoxItemCollection items = bomMaterialComboBox.Items;
            items.BeginUpdate();
            items.Clear();
            return 1;
        }

        /// <summary>
        /// Same pattern for appearances: clear, then open a batch update that endAppearance closes.
        /// </summary>
        public int beginAppearance(string s)
        {
            ComboBoxItemCollection items = bomAppearanceComboBox.Items;
            items.BeginUpdate();
            items.Clear();
            return 1;
        }

        /// <summary>
        /// Each material string is appended as is, so duplicates are kept.
        /// </summary>
        public int addMaterial(string material)
        {
            object o = material;
            bomMaterialComboBox.Items.Add(o);
            return 1;
        }

        public int addAppearance(string appearance)
        {
            object o = appearance;
            bomAppearanceComboBox.Items.Add(o);
            return 1;
        }

        /// <summary>
        /// Closes the batch update opened by beginMaterials.
        /// </summary>
        public int endMaterials(string s)
        {
            bomMaterialComboBox.Items.EndUpdate();
            return 1;
        }

        /// <summary>
        /// Closes the batch update opened by beginAppearance.
        /// </summary>
        public int endAppearance(string s)
        {
            bomAppearanceComboBox.Items.EndUpdate();
            return 1;
        }

        /// <summary>
        /// Starts streaming rows into a view. The view index is remembered for the beginItem,
        /// addCell and endItem calls that follow, an unbound load is started, and bInUpdateView is
        /// set until endView.
        /// </summary>
        public int beginView(int view)
        {
            currentBOMView = view;

            TreeListBlockSelector curView = GetView(currentBOMView);

            curView.BeginUnboundLoad();

            bInUpdateView = true;

            return 1;
        }

        /// <summary>
        /// Ends the streaming started by beginView and applies expansions that were held back while
        /// nodes were being added.
        /// </summary>
        public int endView(string s)
        {
            TreeListBlockSelector curView = GetView(currentBOMView);

            // The queue is copied and cleared before each pass. Anything added to nodesForExpand
            // while nodes expand is then handled in the next pass instead of changing the queue
            // being enumerated, and the loop ends only after a pass adds nothing.
            while (nodesForExpand.Count > 0)
            {
                Queue queueCopy = new Queue(nodesForExpand);
                nodesForExpand.Clear();
                foreach (object o in queueCopy)
                {
                    TreeListNode node = (TreeListNode)o;
                    node.Expanded = true;
                }
            }
            // Custom cell styling is switched off while the load finishes and columns are
            // best-fitted, then switched back on.
            bGetCustomNodeCellStyle = false;
            curView.EndUnboundLoad();
            if (bestFitAllColumns)
            {
                curView.BestFitColumns(false);
            }
            bGetCustomNodeCellStyle = true;

            // Focus is restored after the load because the nodes were rebuilt during it.
            curView.RestoreFocusedNode(-1);

            // May need to update the cell editors in the header
            // Their item data may have changed, even if focused node hasn't.
            if (getSelectedTab() == currentBOMView)
            {
                curView.UpdateCellEditors(curView.NodeWithFocus);
            }

            currentBOMView = -1; // we're done with this view
            // Clearing the flag marks the end of the update started in beginView.
            bInUpdateView = false;

            return 1;
        }

        /// <summary>
        /// Appends one row under currentParentNode in the view set by beginView, and makes it
        /// currentNode for the addCell and endItem calls that follow.
        /// </summary>
        public int beginItem(string s, string componentName, string componentParentName, string itemOrder, bool expandable, bool expanded)
        {
            TreeList curView = GetView(currentBOMView);

            currentNode = curView.AppendNode(null, currentParentNode);
            // HasChildren comes from the caller, so the expand button shows even though no child
            // nodes have been added yet.
            currentNode.HasChildren = expandable;
            if (expanded)
            {
                // Expansion is held back until endView, after the whole load has finished.
                nodesForExpand.Enqueue(currentNode);
            }
            // Each row carries a BomItemCookie in its Tag; the per-cell style map starts empty.
            BomItemCookie cookie = new BomItemCookie();
            currentNode.Tag = cookie;
            cookie.CellStates = new Hashtable();
            // Convert.ToInt32 turns a null itemOrder into 0 and throws on text that is not a
            // number.
            cookie.ItemOrder = Convert.ToInt32(itemOrder);
            cookie.ComponentName = componentName;
            cookie.ComponentParentName = componentParentName;

            // A non-empty row style is stored under the key "row", next to the per-column styles.
            if (s != "")
            {
                cookie.CellStates.Add("row", s);
            }
            return 1;
        }

        /// <summary>
        /// Sets one cell of currentNode. It returns 0 and stores nothing, not even the style, when
        /// the view has no column with that field name.
        /// </summary>
        public int addCell(string col, string val, string style, System.IntPtr thumbnail)
        {
            TreeListColumn column = GetView(currentBOMView).Columns[col];

            if (column == null)
            {
                return 0;
            }

            // In the Thumbnail column the string value is ignored. A zero handle keeps any
            // existing image; otherwise the old image is disposed and replaced by a new Image
            // built from the bitmap handle.
            if ("Thumbnail" == col)
            {
                if (thumbnail.ToInt32() != 0)
                {
                    Image image = currentNode.GetValue(column) as Image;
                    if (image != null)
                    {
                        image.Dispose();
                    }
                    // Image.FromHbitmap builds a managed copy of the GDI bitmap, so the caller
                    // keeps ownership of the handle.
                    Image img = Image.FromHbitmap(thumbnail);
                    currentNode.SetValue(column, img);
                }
            }
            else
            {
                currentNode.SetValue(column, val);
            }

            // A non-empty style overwrites any earlier style for this column in the row's cookie.
            if (style != "")
            {
                (currentNode.Tag as BomItemCookie).CellStates[col] = style;
            }

            return 1;
        }

        /// <summary>
        /// Like addCell, but for columns whose value is an integer; it returns 0 when the column
        /// does not exist.
        /// </summary>
        public int addEnumCell(string col, int val, string style)
        {
            TreeListColumn column = GetView(currentBOMView).Columns[col];
            if (column != null)
            {
                currentNode.SetValue(column, val);
                if (style != "")
                {
                    ((BomItemCookie)currentNode.Tag).CellStates[col] = style;
                }

                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Completes the row begun by beginItem by setting its id, its icons and, when asked, the
        /// focus.
        /// </summary>
        public int endItem(int id, int type, bool promoted, bool selected, bool overridesRow)
        {
            TreeListBlockSelector curView = GetView(currentBOMView);

            BomItemCookie bit = currentNode.Tag as BomItemCookie;
            // A row that isZeroQtyRow reports on takes its icon from the grayscale range. For
            // example, type 2 gives ItemTypeGrayscaleStart + 2 for such a row, and ItemTypeStart +
            // 2 otherwise.
            bool bGhostedRow = BOMTreeTools.isZeroQtyRow(bit, out _);

            int imageIndex = type + (bGhostedRow ? ItemTypeGrayscaleStart : ItemTypeStart);
            int stateImageIndex = -1;
            // -1 leaves the row without a state image; a promoted row shows the first image of the
            // state list.
            if (promoted) stateImageIndex = 0; // first in the state image list

            bit.ItemId = id;
            bit.Overrides = overridesRow;
            currentNode.ImageIndex = imageIndex;
            currentNode.SelectImageIndex = imageIndex;
            currentNode.StateImageIndex = stateImageIndex;

            if (selected)
            {
                // A selected row takes focus unless viewInShowModelData is nonzero and the row has
                // the disabled style.
                if (curView.viewInShowModelData == 0 || !BOMTreeTools.isDisabledRowStyle(bit))
                {
                    curView.NodeWithFocus = currentNode;
                }
            }
            return 1;
        }

        /// <summary>
        /// Removes every tab and its tree, with custom cell style and edit handling switched off
        /// during the removal.
        /// </summary>
        public int deleteAllViews(string s)
        {
            bGetCustomNodeCellStyle = false;
            bGetCustomNodeCellEdit  = false;
            tabControl1.Controls.Clear();
            bGetCustomNodeCellStyle = true;
            bGetCustomNodeCellEdit  = true;
            return 1;
        }
        /// <summary>
        /// Replaces the combo's items with the list stored by setDropdownItems for that name; with
        /// no stored list, the combo keeps its current items.
        /// </summary>
        private void AddDropDownItems(string internalName, RepositoryItemComboBox comboBox)
        {
            if (m_dropdownItems.ContainsKey(internalName))
            {
                string [] items = m_dropdownItems[internalName];
                comboBox.Items.Clear();
                for (int i = 0; i < items.Length; ++i)
                {
                    comboBox.Items.Add(items[i]);
                }
            }
        }
        /// <summary>
        /// Builds a new tab hosting a TreeListBlockSelector and returns its view index. It also
        /// applies the given font to the form, the shared repository editors, the popup trees and
        /// the custom column dialog. Custom style and edit handling stay off until the tree is
        /// fully set up.
        /// </summary>
        public int createView(string s, string sFontName, float fontSize, int enabled)
        {
            bGetCustomNodeCellStyle = false;
            bGetCustomNodeCellEdit  = false;

            TabPage tabPage = new TabPage();
            // The form keeps its current font style; only the face and the point size change.
            this.Font = new Font(sFontName, fontSize, Font.Style, GraphicsUnit.Point);
            DevExpress.Utils.AppearanceObject appearanceObject = new DevExpress.Utils.AppearanceObject();
            appearanceObject.Font = new Font(sFontName, fontSize, appearanceObject.Font.Style);

            bomThumbnailEditor.Appearance.AssignInternal(appearanceObject);
            bomDateEditor.Appearance.AssignInternal(appearanceObject);
            bomCalcEditor.Appearance.AssignInternal(appearanceObject);
            bomFormulaEditor.Appearance.AssignInternal(appearanceObject);
            bomHyperlinkEditor.Appearance.AssignInternal(appearanceObject);
            bomYesNoEditor.Appearance.AssignInternal(appearanceObject);
            bomDesignStateEditor.Appearance.AssignInternal(appearanceObject);
            bomRevitCategoryEditor.Appearance.AssignInternal(appearanceObject);
            bomUnitPopupContainerEdit.Appearance.AssignInternal(appearanceObject);

            bomUnitPopupContainerControl.Font = new Font(sFontName, fontSize, bomUnitPopupContainerControl.Font.Style);
            bomUnitPopupTree.Font = new Font(sFontName, fontSize, bomUnitPopupTree.Font.Style);

            bomParamPopupTree.Appearance.HeaderPanel.Font = new Font(sFontName, fontSize, bomParamPopupTree.Appearance.HeaderPanel.Font.Style);
            bomParamPopupTree.Appearance.HeaderPanel.Options.UseFont = true;
            bomParamPopupTree.Appearance.Row.Font = new Font(sFontName, fontSize, bomParamPopupTree.Appearance.Row.Font.Style);
            bomParamPopupTree.Appearance.Row.Options.UseFont = true;
            bomParamPopupTree.Appearance.SelectedRow.Font = new Font(sFontName, fontSize, bomParamPopupTree.Appearance.SelectedRow.Font.Style);
            bomParamPopupTree.Appearance.SelectedRow.Options.UseFont = true;
            bomParamPopupTree.Appearance.FocusedCell.Font = new Font(sFontName, fontSize, bomParamPopupTree.Appearance.FocusedCell.Font.Style);
            bomParamPopupTree.Appearance.FocusedCell.Options.UseFont = true;

            // Design-state and category dropdowns are refilled here from any lists stored earlier
            // through setDropdownItems.
            AddDropDownItems("PID_DT_DESIGN_STATE", bomDesignStateEditor);
            AddDropDownItems("PID_DT_REVIT_CATEGORY", bomRevitCategoryEditor);
            bomStructureImageComboBox.Appearance.AssignInternal(appearanceObject);
            bomMaterialComboBox.Appearance.AssignInternal(appearanceObject);
            bomAppearanceComboBox.Appearance.AssignInternal(appearanceObject);

            tabPage.SuspendLayout();
            tabControl1.ImageList = BOMImageList;
            // The first tab gets no image (-1). Later tabs use the scheme images in order: when
            // one tab already exists, the new tab gets SchemeTypeStart + 0.
            int imageIndex = tabControl1.Controls.Count == 0 ? -1 : (tabControl1.Controls.Count - 1 + SchemeTypeStart);
            tabControl1.Controls.Add(tabPage);

            // The selector receives the form and its own view index, which is the position of the
            // tab just added.
            TreeListBlockSelector tl = new TreeListBlockSelector(this, tabControl1.Controls.Count - 1);
            ((System.ComponentModel.ISupportInitialize)(tl)).BeginInit();
            tabPage.Controls.Add(tl);
            tabPage.Padding = new System.Windows.Forms.Padding(4);
            tabPage.Dock = System.Windows.Forms.DockStyle.Fill;
            tabPage.Name = s + "TabPage";
            tabPage.TabIndex = 0;
            tabPage.Text = s;
            tabPage.ImageIndex = imageIndex;

            // 
            // TreeListBlockSelector
            // 
            tl.Dock = System.Windows.Forms.DockStyle.Fill;
            // Option changes are batched inside BeginUpdate/EndUpdate, with try/finally so the
            // batch is closed even if a setter throws.
            tl.OptionsBehavior.BeginUpdate();
            try
            {
                tl.OptionsBehavior.Editable = false;
                tl.OptionsNavigation.MoveOnEdit = true;
                tl.OptionsDragAndDrop.DragNodesMode = DevExpress.XtraTreeList.DragNodesMode.Single;
                tl.OptionsDragAndDrop.ExpandNodeOnDrag = false;
                tl.OptionsBehavior.ShowToolTips = true;
                tl.OptionsBehavior.ResizeNodes = false;
                tl.OptionsBehavior.AutoSelectAllInEditor = true;
                tl.OptionsBehavior.AutoNodeHeight = false;
                tl.OptionsBehavior.AutoChangeParent = false;
                tl.OptionsNavigation.AutoFocusNewNode = false;
                tl.OptionsBehavior.AutoPopulateColumns = false;
                tl.OptionsNavigation.AutoMoveRowFocus = false;
                tl.OptionsBehavior.CloseEditorOnLostFocus = true;
                tl.OptionsBehavior.KeepSelectedOnClick = false;
                tl.OptionsBehavior.SmartMouseHover = true;
                tl.OptionsBehavior.ImmediateEditor = false;
                tl.OptionsBehavior.AllowExpandOnDblClick = false;
                tl.OptionsNavigation.UseTabKey = true;
                tl.OptionsBehavior.ShowEditorOnMouseUp = false;
            }
            finally
            {
                tl.OptionsBehavior.EndUpdate();
            }

            tl.OptionsSelection.BeginUpdate();
            try
            {
                tl.OptionsSelection.EnableAppearanceFocusedCell = false;
                tl.OptionsSelection.EnableAppearanceFocusedRow = false;
                tl.OptionsSelection.MultiSelect = false;
                tl.OptionsSelection.InvertSelection = false;
                tl.OptionsSelection.UseIndicatorForSelection = false;
            }
            finally
            {
                tl.OptionsSelection.EndUpdate();
            }

            tl.OptionsView.BeginUpdate();
            try
            {
                tl.OptionsView.AutoWidth = false;
                tl.OptionsView.ShowButtons = true;
                tl.OptionsView.ShowColumns = true;
                tl.OptionsView.ShowHorzLines = true;
                tl.OptionsView.ShowIndicator = true;
                tl.OptionsView.ShowRoot = true;
                tl.OptionsView.ShowVertLines = true;
                tl.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFocus;
            }
            finally
            {
                tl.OptionsView.EndUpdate();
            }

            tl.OptionsMenu.EnableColumnMenu = true;
            tl.OptionsMenu.EnableFooterMenu = false;
            tl.OptionsMenu.ShowExpandCollapseItems = false;
            tl.AllowDrop = true;
            tl.BestFitVisibleOnly = true;
            tl.OptionsCustomization.AllowFilter = false;

            // Selected and hide-selection rows use plain window colors, so selection is not shown
            // through those appearances.
            tl.Appearance.SelectedRow.BackColor = SystemColors.Window;
            tl.Appearance.SelectedRow.ForeColor = SystemColors.WindowText;
            tl.Appearance.SelectedRow.Options.UseBackColor = true;
            tl.Appearance.SelectedRow.Options.UseForeColor = true;
            tl.Appearance.HideSelectionRow.BackColor = SystemColors.Window;
            tl.Appearance.HideSelectionRow.ForeColor = SystemColors.WindowText;
            tl.Appearance.HideSelectionRow.Options.UseBackColor = true;
            tl.Appearance.HideSelectionRow.Options.UseForeColor = true;
            tl.Name = s + "TreeList";
            // The shared editors are registered with each tree so its custom cell edit handler can
            // hand them to cells.
            tl.RepositoryItems.AddRange(new RepositoryItem[] {
            this.qtyMethodImageComboBox,
            this.bomStructureImageComboBox,
            this.bomLockImageComboBox,
            this.bomMaterialComboBox,
            this.bomDateEditor,
            this.bomCalcEditor,
            this.bomFormulaEditor,
            this.bomHyperlinkEditor,
            this.bomYesNoEditor,
            this.bomUnitPopupContainerEdit,
            this.bomParamPopupContainerEdit,
            this.bomDesignStateEditor,
            this.bomRevitCategoryEditor,
            this.bomThumbnailEditor,
            this.bomAppearanceComboBox});

            tl.RightToLeft = System.Windows.Forms.RightToLeft.Inherit;
            tl.TabIndex = 4;
            tl.Text = s;
            tl.SelectImageList = this.BOMImageList;
            tl.StateImageList = this.bomStateImageList;
            tl.ToolTipController = this.bomToolTipController;
            tl.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowOnlyInEditor;

            // Update cell fonts to match
            tl.Appearance.BeginUpdate();
            // Every appearance object of the tree gets the new font face and size, keeping its own
            // style.
            System.Collections.IEnumerator it = tl.Appearance.GetEnumerator();
            while (it.MoveNext())
            {
                AppearanceObject appearance = it.Current as AppearanceObject;
                if (appearance != null)
                {
                    appearance.Font = new Font(sFontName, fontSize, appearance.Font.Style);
                }
            }
            tl.Appearance.EndUpdate();

            // 
            // customIPropColumnDialog
            // 
            customIPropColumnDialog.Font = new Font(sFontName, fontSize, customIPropColumnDialog.Font.Style);
            customIPropColumnDialog.customIPropColumns.Appearance.HeaderPanel.Font = new Font(sFontName, fontSize, customIPropColumnDialog.customIPropColumns.Appearance.HeaderPanel.Font.Style);
            customIPropColumnDialog.customIPropColumns.Appearance.Row.Font = new Font(sFontName, fontSize, customIPropColumnDialog.customIPropColumns.Appearance.Row.Font.Style);
            customIPropColumnDialog.customIPropColumns.Appearance.FocusedCell.Font = new Font(sFontName, fontSize, customIPropColumnDialog.customIPropColumns.Appearance.FocusedCell.Font.Style);

            // Node appearance fonts are set only when the first tab is created.
            if (tabControl1.Controls.Count == 1)
            {
                SetNodeAppearanceObjectsFont(sFontName, fontSize);
            }
            // A disabled view shows its empty area in dark gray with grayed text; enableView can
            // switch this later.
            if (enabled == 0)
            {
                tl.Appearance.Empty.BackColor = Color.DarkGray;
                tl.Appearance.Empty.ForeColor = SystemColors.GrayText;
                tl.Appearance.Empty.Options.UseBackColor = true;
                tl.Appearance.Empty.Options.UseForeColor = true;
            }

            // 
            // Events
            //
            tl.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(cellValueChanged);

            ((System.ComponentModel.ISupportInitialize)(tl)).EndInit();
            // Most handlers are attached after EndInit, so none of them runs during
            // initialization.
            tl.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(getCustomNodeCellStyle);
            tl.PopupMenuShowing += new PopupMenuShowingEventHandler(showTreeListMenu); 
            tl.CalcNodeDragImageIndex += new CalcNodeDragImageIndexEventHandler(calcNodeDragImageIndex);
            tl.CompareNodeValues += new CompareNodeValuesEventHandler(compareNodeValues);

            tl.FocusedColumnChanged += new DevExpress.XtraTreeList.FocusedColumnChangedEventHandler(tl.focusedColumnChanged);
            tl.BeforeFocusNode += new BeforeFocusNodeEventHandler(tl.beforeFocusNode);
            tl.FocusedNodeChanged += new FocusedNodeChangedEventHandler(selectionChanged);
            tl.ColumnChanged += new DevExpress.XtraTreeList.ColumnChangedEventHandler(columnChanged);
            tl.ColumnWidthChanged += new DevExpress.XtraTreeList.ColumnWidthChangedEventHandler(columnWidthChanged);


            tl.DragObjectOver += new DevExpress.XtraTreeList.DragObjectOverEventHandler(onDragObjectOver);

            tl.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(BeforeNodeExpand);
            tl.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(AfterNodeExpandCollapse);
            tl.AfterCollapse += new DevExpress.XtraTreeList.NodeEventHandler(AfterNodeExpandCollapse);
            tl.CustomDrawNodeImages += new DevExpress.XtraTreeList.CustomDrawNodeImagesEventHandler(OnCustomDrawNodeImages);
            tl.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(tl.OnGridCustomDrawCell);

            //Drag/Drop events require the Grid to be on Form (PowerPoint for example can't handle that)
            tl.KeyDown += new System.Windows.Forms.KeyEventHandler(tl.OnGridKeyDown);
            tl.MouseDown += new System.Windows.Forms.MouseEventHandler(tl.OnGridMouseDown);
            tl.MouseMove += new System.Windows.Forms.MouseEventHandler(tl.OnGridMouseMove);
            tl.MouseUp += new System.Windows.Forms.MouseEventHandler(tl.OnGridMouseUp);
            tl.MouseDoubleClick += new MouseEventHandler(tl.OnGridDoubleClick);
            tl.BeforeDragNode += new BeforeDragNodeEventHandler(tl.beforeDragNode);
            tl.DragOver += new System.Windows.Forms.DragEventHandler(tl.dragOver);
            tl.DragDrop += new System.Windows.Forms.DragEventHandler(tl.dragDrop);

            tl.HiddenEditor += new System.EventHandler(tl.hiddenEditor); 
            tl.CustomNodeCellEdit += new GetCustomNodeCellEditEventHandler(tl.getCustomNodeCellEdit);
            tl.ShowingEditor += new System.ComponentModel.CancelEventHandler(tl.showingEditor);
            tl.ShownEditor += new System.EventHandler(tl.shownEditor);
            tl.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(tl.invalidValueException);
            tl.LayoutUpdated += new System.EventHandler(tl.treeList_LayoutUpdated);
            tl.TreeListMenuItemClick += new TreeListMenuItemClickEventHandler(tl.treeList_TreeListMenuItemClick);
            
            tabPage.ResumeLayout(false);

            // ForceInitialize makes the tree create its internal state now, before the caller adds
            // columns or rows.
            tl.ForceInitialize();

            bGetCustomNodeCellStyle = true;
            bGetCustomNodeCellEdit  = true;

            return tabControl1.Controls.Count - 1; //the view index is the index of what was added, not the new length
        }

        /// <summary>
        /// A column being dragged that is hidden (VisibleIndex below zero) is always accepted as a
        /// drop, which lets hidden columns be dragged back into view.
        /// </summary>
        void onDragObjectOver(object sender, DragObjectOverEventArgs e)
        {
            if (e.DragObject is TreeListColumn)
            {
                TreeListColumn col = e.DragObject as TreeListColumn;
                if (col.VisibleIndex < 0)
                {
                    e.DropInfo.Valid = true;
                }
            }
        }


        /// <summary>
        /// Renames an existing tab and its tree, and switches the disabled look of the empty area
        /// on or off. A nonzero enabled value turns the color overrides off so the default
        /// appearance applies.
        /// </summary>
        public int enableView(int nView, string viewName, int enabled)
        {
            TabPage Page = tabControl1.TabPages[nView];

            Page.Name = viewName + "TabPage";
            Page.Text = viewName;

            TreeListBlockSelector tl = GetView(nView);
            tl.Name = viewName + "TreeList";
            tl.Text = viewName;

            tl.Appearance.Empty.BackColor = enabled == 0 ? Color.DarkGray : SystemColors.Window;
            tl.Appearance.Empty.ForeColor = enabled == 0 ? SystemColors.GrayText : SystemColors.WindowText;
            tl.Appearance.Empty.Options.UseBackColor = enabled == 0;
            tl.Appearance.Empty.Options.UseForeColor = enabled == 0;

            return 1;
        }

        /// <summary>
        /// Thumbnail images are disposed before the nodes are cleared, and bInUpdateView is set
        /// while this happens.
        /// </summary>
        public int clearView(int nView)
        {
            TreeListBlockSelector curView = GetView(nView);

            bInUpdateView = true;
            disposeThumbnailImages(nView);
            curView.ClearNodes();
            bInUpdateView = false;

            return 1;
        }

        /// <summary>
        /// Removes every column of the view; the rows are left in place.
        /// </summary>
        public int clearColumns(int nView)
        {
            TreeListBlockSelector curView = GetView(nView);
            curView.Columns.Clear();
            return 1;
        }

        /// <summary>
        /// Runs after each layout restore, reapplying settings the restore can overwrite, then
        /// taking a new column and sort snapshot. A negative view index does nothing.
        /// </summary>
        void restoreViewPostProcess(int viewIndex)
        {
            if (viewIndex < 0)
            {
                return;
            }
            TreeListBlockSelector curView = GetView(viewIndex);
            // Restoring layout tends to kill critical settings
            curView.OptionsView.AutoWidth = false;
            curView.BestFitVisibleOnly = true;

            // For some reason, the thumbnail fixed width setting is
            // not restored from the stream.
            TreeListColumn col = curView.Columns["Thumbnail"];
            if (col != null)
            {
                col.OptionsColumn.FixedWidth = true;
            }

            // If we're in factory mode, we need to un-hide the factory member columns and un-default them.
            RestoreFactoryMemberColumns(viewIndex);

            // Taking the snapshot after the restore makes the restored sort order the baseline for
            // viewLayoutChanged.
            registerViewColumns(viewIndex);
        }
        public void setColumnCaption(int viewIndex, string fieldName, string caption)
        {
            // Finds the column by field name; an unknown name is ignored.
            TreeListColumn col = GetView(viewIndex).Columns[fieldName];
            if (col != null)
            {
                col.Caption = caption;
            }
        }

        /// <summary>
        /// Stores or replaces the item list for a dropdown; createView applies it to the matching
        /// editor.
        /// </summary>
        public void setDropdownItems(string internalName, string [] dropdownItems)
        {
            m_dropdownItems[internalName] = dropdownItems;
        }
        /// <summary>
        /// Stores each column's sort index and order for later comparison, and reports columns to
        /// the message handler.
        /// </summary>
        public void registerViewColumns(int viewIndex)
        {
            TreeListBlockSelector curView = GetView(viewIndex);

            int cps = 0;

            TreeListColumnCollection treeListColumnCollection = curView.Columns;
            m_sortStates[viewIndex] = new SortState[treeListColumnCollection.Count];
            for (int i = 0; i < treeListColumnCollection.Count; ++i)
            {
                m_sortStates[viewIndex][i].m_index = treeListColumnCollection[i].SortIndex;
                m_sortStates[viewIndex][i].m_order = treeListColumnCollection[i].SortOrder;
                // A column whose Tag text is not "0" is a custom property column, with its Tag
                // read as the property type. cps numbers only these columns: with Tags
                // "0","5","0","7", the two custom columns get 0 and 1. Hidden custom columns are
                // reported too, with iActive 0.
                if (treeListColumnCollection[i].Tag.ToString() != "0")
                {
                    string sColumn = treeListColumnCollection[i].Caption;
                    int iPropType = Convert.ToInt32(treeListColumnCollection[i].Tag);
                    int iActive = treeListColumnCollection[i].VisibleIndex >= 0 ? 1 : 0;
                    messageHandler.AddCustomIPropColumn(sColumn, cps, iPropType, viewIndex, iActive);
                    cps++;
                }
                // If this is a standard column visible, inform the BOM manager
                // for internal bookkeeping.
                else if (treeListColumnCollection[i].VisibleIndex >= 0)
                {
                    messageHandler.SetStdColumnVisibility(viewIndex,
                                                          treeListColumnCollection[i].FieldName,
                                                          treeListColumnCollection[i].VisibleIndex);
                }
            }
        }
        /// <summary>
        /// Returns 0 without restoring for a negative index; otherwise it restores from the stream
        /// and runs the post-processing.
        /// </summary>
        public int restoreViewLayout(int viewIndex, Stream s)
        {
            if (viewIndex < 0)
            {
                return 0;
            }
            GetView(viewIndex).RestoreLayoutFromStream(s);
            restoreViewPostProcess(viewIndex);
            return 1;
        }

        /// <summary>
        /// Same as restoreViewLayout, but the layout comes from XML.
        /// </summary>
        public int RestoreLayoutFromXml(int viewIndex, string s)
        {
            if (viewIndex < 0)
            {
                return 0;
            }
            GetView(viewIndex).RestoreLayoutFromXml(s);
            restoreViewPostProcess(viewIndex);
            return 1;
        }

        /// <summary>
        /// Once a view's flag is set it stays set, and later calls return true without checking
        /// again. With no snapshot, any sorted column counts as a change. With a snapshot of the
        /// same column count, a changed sort index or order counts. A different column count also
        /// counts as a change but sets bDirtyChange to false. In every other case bDirtyChange is
        /// true.
        /// </summary>
        public bool viewLayoutChanged(int viewIndex, out bool bDirtyChange)
        {
            bDirtyChange = true;
            if (viewIndex < 0)
            {
                return false;
            }
            if (!m_layoutsChanged[viewIndex])
            {
                TreeListColumnCollection treeListColumnCollection = GetView(viewIndex).Columns;
                if (m_sortStates[viewIndex] == null)
                {
                    for (int i = 0; i < treeListColumnCollection.Count; ++i)
                    {
                        if (treeListColumnCollection[i].SortIndex != -1)
                        {
                            m_layoutsChanged[viewIndex] = true;
                            break;
                        }
                    }
                }
                else if (m_sortStates[viewIndex].Length == treeListColumnCollection.Count)
                {
                    for (int i = 0; i < treeListColumnCollection.Count; ++i)
                    {
                        if (treeListColumnCollection[i].SortIndex  != m_sortStates[viewIndex][i].m_index
                            || treeListColumnCollection[i].SortOrder != m_sortStates[viewIndex][i].m_order)
                        {
                            m_layoutsChanged[viewIndex] = true;
                            break;
                        }
                    }
                }
                else
                {
                    m_layoutsChanged[viewIndex] = true;
                    bDirtyChange = false;
                }
            }
            return m_layoutsChanged[viewIndex];
        }

        /// <summary>
        /// Marks the view as changed no matter what its sort state is.
        /// </summary>
        public void setLayoutChanged(int viewIndex)
        {
            m_layoutsChanged[viewIndex] = true;
        }

        /// <summary>
        /// Writes the view layout to the stream; a negative index writes nothing.
        /// </summary>
        public void saveViewLayout(int viewIndex, Stream s)
        {
            if (viewIndex < 0)
            {
                return;
            }
            // Do not let this automatic restore setting bleed into the next session
            if (messageHandler.IsFactoryBOM())
            {
                RemoveFactoryColumns(viewIndex);
            }
            TreeListBlockSelector curView = GetView(viewIndex);
            curView.SaveLayoutToStream(s);
        }

        /// <summary>
        /// Writes the view layout to XML. Any exception from the save is caught and only reported
        /// on the console, so the caller is not told that it failed.
        /// </summary>
        public void SaveLayoutToXml(int viewIndex, string s)
        {
            if (viewIndex < 0)
            {
                return;
            }
            // Do not let this automatic restore setting bleed into the next session
            if (messageHandler.IsFactoryBOM())
            {
                RemoveFactoryColumns(viewIndex);
            }
            TreeList curView = GetView(viewIndex);
            try
            {
                curView.SaveLayoutToXml(s);
            }
            catch
            {
                Console.WriteLine("Saving XML file failed.");
            }
        }
        /// <summary>
        /// Returns the tab control's SelectedIndex, which is -1 when no tab is selected.
        /// </summary>
        public int getSelectedTab()
        {
            return tabControl1.SelectedIndex;
        }

        /// <summary>
        /// Only stores the index; finalInitializeBOM applies it and falls back to tab 0 if it is
        /// out of range.
        /// </summary>
        public void setInitialTab(int iTab)
        {
            initialBOMScheme = iTab;
        }

        /// <summary>
        /// An out-of-range index triggers a debug assertion and returns false; otherwise the result
        /// is the tree's refresh-on-activate flag.
        /// </summary>
        public bool IsTabMarkedForRefresh(int iTab)
        {
            if (iTab < 0 || iTab >= tabControl1.Controls.Count)
            {
                Debug.Assert(false, "Bad tab index passed to GlobalBom");
                return false;
            }
            return GetView(iTab).IsFlagOn(TreeListBlockSelector.Flags.needBOMViewRefreshOnActivate);
        }
        /// <summary>
        /// Sets or clears the tree's refresh-on-activate flag. An out-of-range index, or marking
        /// suspended through m_bSuspendTabMarking, leaves the flag unchanged.
        /// </summary>
        public void MarkTabForRefresh(int iTab, bool mark)
        {
            if (iTab < 0 || iTab >= tabControl1.Controls.Count || m_bSuspendTabMarking)
            {
                Debug.Assert(false, "Bad tab index passed to GlobalBom");
                return;
            }
            TreeListBlockSelector tree = GetView(iTab);
            if (mark)
            {
                tree.SetFlag(TreeListBlockSelector.Flags.needBOMViewRefreshOnActivate);
            }
            else
            {
                tree.UnsetFlag(TreeListBlockSelector.Flags.needBOMViewRefreshOnActivate);
            }
        }
    }

}
