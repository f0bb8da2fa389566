/*
 * A WinForms form that hosts a DevExpress tree list with six columns and a fixed sample tree of
 * six empty nodes. Columns two to five use in-place editors: date, popup container, calculator and
 * hyperlink. Two popup containers supply dropdown content, one a property/value list with OK and
 * Cancel buttons, the other a standard TreeView. InitializeComponent builds and wires everything,
 * then the constructor adjusts the tree list's behaviour options.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace DallaNo
{
    public class ExperimentalForm : Form
    {
        private TreeList treeList1;
        private TreeListColumn treeListColumn1;
        private TreeListColumn treeListColumn2;
        private TreeListColumn treeListColumn3;
        private TreeListColumn treeListColumn4;
        private RepositoryItemDateEdit repositoryItemDateEdit1;
        private RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
        private RepositoryItemCalcEdit repositoryItemCalcEdit1;
        private TreeListColumn treeListColumn5;
        private RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit1;
        private TreeListColumn treeListColumn6;
        /// <summary>
        /// Dropdown content of repositoryItemPopupContainerEdit1; it holds only treeView1.
        /// </summary>
        private PopupContainerControl popupContainerControl1;
        private TreeView treeView1;
        /// <summary>
        /// Dropdown for column three's editor: the treeList2 property grid above the OK and Cancel
        /// buttons.
        /// </summary>
        private PopupContainerControl popupContainerControl2;
        private TreeList treeList2;
        private TreeListColumn propName;
        private TreeListColumn propVal;
        private RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit2;
        private Button button1;
        private Button button2;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private IContainer components;

        public ExperimentalForm()
        {
            InitializeComponent();
            // Batching the option changes lets the tree list refresh once. The finally block makes
            // sure EndUpdate runs even if a setter throws, so updates are never left suspended.
            treeList1.OptionsBehavior.BeginUpdate();
            try {
                treeList1.OptionsBehavior.Editable = true;
                treeList1.OptionsNavigation.MoveOnEdit = true;
                treeList1.OptionsDragAndDrop.ExpandNodeOnDrag = true;
                treeList1.OptionsBehavior.ShowToolTips = true;
                treeList1.OptionsBehavior.ResizeNodes = true;
                treeList1.OptionsBehavior.AutoSelectAllInEditor = true;
                treeList1.OptionsBehavior.ShowEditorOnMouseUp = true;
                treeList1.OptionsBehavior.AutoNodeHeight = true;
                treeList1.OptionsBehavior.AutoChangeParent = true;
                treeList1.OptionsBehavior.CloseEditorOnLostFocus = true;
                treeList1.OptionsBehavior.KeepSelectedOnClick = true;
                treeList1.OptionsBehavior.SmartMouseHover = true;
            }
            finally {
                treeList1.OptionsBehavior.EndUpdate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the tooltip controller is registered with components here. Child controls are
            // released through the base class's Controls handling.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AppendNode's second argument is the parent's node id, with -1 meaning root. The calls
        /// produce root 0, then 1 under 0, then 2 under 1, then 3, 4 and 5 under 2. Each node has
        /// six null cells, one per column.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            treeList1 = new TreeList();
            treeListColumn1 = new TreeListColumn();
            treeListColumn2 = new TreeListColumn();
            repositoryItemDateEdit1 = new RepositoryItemDateEdit();
            treeListColumn3 = new TreeListColumn();
            repositoryItemPopupContainerEdit2 = new RepositoryItemPopupContainerEdit();
            popupContainerControl2 = new PopupContainerControl();
            button2 = new Button();
            button1 = new Button();
            treeList2 = new TreeList();
            propName = new TreeListColumn();
            propVal = new TreeListColumn();
            treeListColumn4 = new TreeListColumn();
            repositoryItemCalcEdit1 = new RepositoryItemCalcEdit();
            treeListColumn5 = new TreeListColumn();
            repositoryItemHyperLinkEdit1 = new RepositoryItemHyperLinkEdit();
            treeListColumn6 = new TreeListColumn();
            repositoryItemPopupContainerEdit1 = new RepositoryItemPopupContainerEdit();
            popupContainerControl1 = new PopupContainerControl();
            treeView1 = new TreeView();
            toolTipController1 = new DevExpress.Utils.ToolTipController(components);
            ((ISupportInitialize)treeList1).BeginInit();
            ((ISupportInitialize)repositoryItemDateEdit1).BeginInit();
            ((ISupportInitialize)repositoryItemPopupContainerEdit2).BeginInit();
            popupContainerControl2.SuspendLayout();
            ((ISupportInitialize)treeList2).BeginInit();
            ((ISupportInitialize)repositoryItemCalcEdit1).BeginInit();
            ((ISupportInitialize)repositoryItemHyperLinkEdit1).BeginInit();
            ((ISupportInitialize)repositoryItemPopupContainerEdit1).BeginInit();
            popupContainerControl1.SuspendLayout();
            SuspendLayout();
            //
            // treeList1
            //
            treeList1.Columns.AddRange(new TreeListColumn[] {
                treeListColumn1,
                treeListColumn2,
                treeListColumn3,
                treeListColumn4,
                treeListColumn5,
                treeListColumn6});
            treeList1.Location = new Point(8, 16);
            treeList1.Name = "treeList1";
            treeList1.BeginUnboundLoad();
            treeList1.AppendNode(new object[6], -1);
            treeList1.AppendNode(new object[6], 0);
            treeList1.AppendNode(new object[6], 1);
            treeList1.AppendNode(new object[6], 2);
            treeList1.AppendNode(new object[6], 2);
            treeList1.AppendNode(new object[6], 2);
            treeList1.EndUnboundLoad();
            treeList1.RepositoryItems.AddRange(new RepositoryItem[] {
                repositoryItemDateEdit1,
                repositoryItemPopupContainerEdit1,
                repositoryItemCalcEdit1,
                repositoryItemHyperLinkEdit1,
                repositoryItemPopupContainerEdit2});
            treeList1.ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor;
            treeList1.Size = new Size(504, 400);
            treeList1.Text = "treeList1";
            treeList1.ToolTipController = toolTipController1;
            treeList1.DoubleClick += new EventHandler(treeList1_DoubleClick);
            treeList1.FocusedNodeChanged += new FocusedNodeChangedEventHandler(treeList1_FocusedNodeChanged);
            treeList1.PopupMenuShowing += new PopupMenuShowingEventHandler(treeList1_ShowTreeListMenu);
            treeList1.DragOver += new DragEventHandler(treeList1_DragOver);
            //
            // treeListColumn1
            //
            treeListColumn1.Caption = "treeListColumn1";
            treeListColumn1.FieldName = "treeListColumn1";
            treeListColumn1.Name = "treeListColumn1";
            treeListColumn1.VisibleIndex = 0;
            //
            // treeListColumn2
            //
            treeListColumn2.Caption = "treeListColumn2";
            treeListColumn2.ColumnEdit = repositoryItemDateEdit1;
            treeListColumn2.FieldName = "treeListColumn2";
            treeListColumn2.Name = "treeListColumn2";
            treeListColumn2.VisibleIndex = 1;
            //
            // repositoryItemDateEdit1
            //
            repositoryItemDateEdit1.AutoHeight = false;
            repositoryItemDateEdit1.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            repositoryItemDateEdit1.Name = "repositoryItemDateEdit1";
            //
            // treeListColumn3
            //
            treeListColumn3.Caption = "treeListColumn3";
            treeListColumn3.ColumnEdit = repositoryItemPopupContainerEdit2;
            treeListColumn3.FieldName = "treeListColumn3";
            treeListColumn3.Name = "treeListColumn3";
            treeListColumn3.VisibleIndex = 2;
            //
            // repositoryItemPopupContainerEdit2
            //
            repositoryItemPopupContainerEdit2.AutoHeight = false;
            repositoryItemPopupContainerEdit2.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo),
                new EditorButton(ButtonPredefines.Ellipsis)});
            repositoryItemPopupContainerEdit2.Name = "repositoryItemPopupContainerEdit2";
            repositoryItemPopupContainerEdit2.PopupControl = popupContainerControl2;
            repositoryItemPopupContainerEdit2.QueryResultValue += new QueryResultValueEventHandler(repositoryItemPopupContainerEdit2_QueryResultValue);
            //
            // popupContainerControl2
            //
            popupContainerControl2.Controls.Add(button2);
            popupContainerControl2.Controls.Add(button1);
            popupContainerControl2.Controls.Add(treeList2);
            popupContainerControl2.Location = new Point(504, 72);
            popupContainerControl2.Name = "popupContainerControl2";
            popupContainerControl2.Size = new Size(176, 184);
            popupContainerControl2.TabIndex = 2;
            //
            // button2
            //
            button2.DialogResult = DialogResult.Cancel;
            button2.Location = new Point(88, 160);
            button2.Name = "button2";
            button2.TabIndex = 2;
            button2.Text = "Cancel";
            //
            // button1
            //
            button1.DialogResult = DialogResult.OK;
            button1.Location = new Point(8, 160);
            button1.Name = "button1";
            button1.TabIndex = 1;
            button1.Text = "OK";
            //
            // treeList2
            //
            treeList2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            treeList2.Columns.AddRange(new TreeListColumn[] {
                propName,
                propVal});
            treeList2.Location = new Point(0, 0);
            treeList2.Name = "treeList2";
            treeList2.Size = new Size(176, 152);
            treeList2.TabIndex = 0;
            treeList2.Text = "treeList2";
            //
            // propName
            //
            propName.Caption = "Property";
            propName.FieldName = "propName";
            propName.Name = "propName";
            propName.VisibleIndex = 0;
            //
            // propVal
            //
            propVal.Caption = "Value";
            propVal.FieldName = "propVal";
            propVal.Name = "propVal";
            propVal.VisibleIndex = 1;
            //
            // treeListColumn4
            //
            treeListColumn4.Caption = "treeListColumn4";
            treeListColumn4.ColumnEdit = repositoryItemCalcEdit1;
            treeListColumn4.FieldName = "treeListColumn4";
            treeListColumn4.Name = "treeListColumn4";
            treeListColumn4.VisibleIndex = 3;
            //
            // repositoryItemCalcEdit1
            //
            repositoryItemCalcEdit1.AutoHeight = false;
            repositoryItemCalcEdit1.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            repositoryItemCalcEdit1.Name = "repositoryItemCalcEdit1";
            //
            // treeListColumn5
            //
            treeListColumn5.Caption = "treeListColumn5";
            treeListColumn5.ColumnEdit = repositoryItemHyperLinkEdit1;
            treeListColumn5.FieldName = "treeListColumn5";
            treeListColumn5.Name = "treeListColumn5";
            treeListColumn5.VisibleIndex = 4;
            //
            // repositoryItemHyperLinkEdit1
            //
            repositoryItemHyperLinkEdit1.AutoHeight = false;
            repositoryItemHyperLinkEdit1.Name = "repositoryItemHyperLinkEdit1";
            //
            // treeListColumn6
            //
            treeListColumn6.Caption = "treeListColumn6";
            treeListColumn6.FieldName = "treeListColumn6";
            treeListColumn6.Name = "treeListColumn6";
            treeListColumn6.VisibleIndex = 5;
            //
            // repositoryItemPopupContainerEdit1
            //
            repositoryItemPopupContainerEdit1.AutoHeight = false;
            repositoryItemPopupContainerEdit1.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
            repositoryItemPopupContainerEdit1.PopupControl = popupContainerControl1;
            //
            // popupContainerControl1
            //
            popupContainerControl1.Controls.Add(treeView1);
            popupContainerControl1.Location = new Point(464, 296);
            popupContainerControl1.Name = "popupContainerControl1";
            popupContainerControl1.Size = new Size(200, 216);
            popupContainerControl1.TabIndex = 1;
            //
            // treeView1
            //
            treeView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            treeView1.ImageIndex = -1;
            treeView1.Location = new Point(0, 0);
            treeView1.Name = "treeView1";
            treeView1.SelectedImageIndex = -1;
            treeView1.Size = new Size(200, 216);
            treeView1.TabIndex = 0;
            treeView1.AfterSelect += new TreeViewEventHandler(treeView1_AfterSelect);
            //
            // toolTipController1
            //
            toolTipController1.Appearance.AssignInternal(new DevExpress.Utils.AppearanceObject("ToolTip style"));
            //
            // ExperimentalForm
            //
            AutoScaleBaseSize = new Size(5, 13);
            ClientSize = new Size(672, 542);
            Controls.Add(popupContainerControl2);
            Controls.Add(popupContainerControl1);
            Controls.Add(treeList1);
            Name = "ExperimentalForm";
            Text = "ExperimentalForm";
            ((ISupportInitialize)treeList1).EndInit();
            ((ISupportInitialize)repositoryItemDateEdit1).EndInit();
            ((ISupportInitialize)repositoryItemPopupContainerEdit2).EndInit();
            popupContainerControl2.ResumeLayout(false);
            ((ISupportInitialize)treeList2).EndInit();
            ((ISupportInitialize)repositoryItemCalcEdit1).EndInit();
            ((ISupportInitialize)repositoryItemHyperLinkEdit1).EndInit();
            ((ISupportInitialize)repositoryItemPopupContainerEdit1).EndInit();
            popupContainerControl1.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// This handler and the five below are wired in InitializeComponent but have empty bodies.
        /// </summary>
        private void treeList1_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e) { }

        private void treeList1_DoubleClick(object sender, EventArgs e) { }

        private void repositoryItemPopupContainerEdit2_QueryResultValue(object sender, QueryResultValueEventArgs e) { }

        private void treeList1_DragOver(object sender, DragEventArgs e) { }

        private void treeList1_ShowTreeListMenu(object sender, DevExpress.XtraTreeList.PopupMenuShowingEventArgs e) { }
    }
}
