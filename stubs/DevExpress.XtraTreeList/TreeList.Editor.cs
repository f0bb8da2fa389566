// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the editor of a cell of a tree list with several columns: a text editor (a
// combo box for the combo and image combo settings, a popup container editor for theirs) over the focused cell; Enter or leaving it
// closes it and a changed value goes into the cell as the user's edit, Escape drops it. Typing in a cell of an editable tree list opens it.
namespace DevExpress.XtraTreeList
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;

    public partial class TreeList
    {
        private TextEdit m_editor;
        private TreeListNode m_editNode;
        private TreeListColumn m_editColumn;

        /// <summary>The cell editor while it is shown.</summary>
        public TextEdit ActiveEditor => m_editor;

        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;
        public event InvalidValueExceptionEventHandler InvalidValueException;

        private void ShowCellEditor()
        {
            TreeListNode node = FocusedNode;
            TreeListColumn column = FocusedColumn ?? Columns.Shown.First();
            if (m_editor != null || !column.OptionsColumn.AllowEdit || column.OptionsColumn.ReadOnly)
            {
                return;
            }
            node.EnsureVisible();
            RepositoryItem item = CellEdit(node, column);
            object value = node.GetValue(column);
            TextEdit editor;
            if (item is RepositoryItemComboBox combo)
            {
                var box = new ComboBoxEdit();
                box.Properties.Items.AddRange(combo.Items.ToArray());
                box.Properties.TextEditStyle = combo.TextEditStyle;
                editor = box;
            }
            else if (item is RepositoryItemImageComboBox images)
            {
                var box = new ComboBoxEdit();
                box.Properties.Items.AddRange(images.Items.ToArray());
                box.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
                value = images.Items.GetItem(value) ?? value;
                editor = box;
            }
            else if (item is RepositoryItemPopupContainerEdit popup)
            {
                var box = new PopupContainerEdit();
                box.Properties.PopupControl = popup.PopupControl;
                box.Properties.QueryResultValue += (sender, e) => e.Value = popup.RaiseQueryResultValue(sender, e.Value);
                editor = box;
            }
            else
            {
                editor = new TextEdit();
            }
            editor.Properties.Name = item?.Name ?? "";
            editor.EditValue = value ?? "";
            editor.IsModified = false;
            editor.Bounds = CellBounds(node, column);
            editor.MaskBox.KeyDown += OnEditorKeyDown;
            editor.MaskBox.LostFocus += (sender, e) => BeginInvoke(new Action(() =>
            {
                if (m_editor == editor && !editor.ContainsFocus && OptionsBehavior.CloseEditorOnLostFocus)
                {
                    CloseEditor();
                }
            }));
            m_editor = editor;
            m_editNode = node;
            m_editColumn = column;
            State = TreeListState.Editing;
            Controls.Add(editor);
            editor.MaskBox.Focus();
            if (OptionsBehavior.AutoSelectAllInEditor)
            {
                editor.SelectAll();
            }
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Closes the cell editor; a changed value goes into the cell as the user's edit.</summary>
        public void CloseEditor() => HideCellEditor(true);

        private void HideCellEditor(bool post)
        {
            TextEdit editor = m_editor;
            if (editor == null)
            {
                return;
            }
            m_editor = null;
            State = TreeListState.Regular;
            object value = editor.EditValue is ImageComboBoxItem item ? item.Value : editor.EditValue;
            bool changed = post && editor.IsModified;
            Controls.Remove(editor);
            editor.Dispose();
            if (changed)
            {
                m_editNode.SetValue(m_editColumn, value);
                RaiseCellValueChanged(new CellValueChangedEventArgs(m_editColumn, m_editNode, value, true));
            }
            HiddenEditor?.Invoke(this, EventArgs.Empty);
            Focus();
        }

        private void OnEditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                CloseEditor();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                HideCellEditor(false);
            }
        }

        /// <summary>A character typed in an editable tree list opens the focused cell's editor with it.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || char.IsControl(e.KeyChar) || m_editor != null || !OptionsBehavior.Editable || FocusedNode == null || Columns.Shown.Count < 2)
            {
                return;
            }
            ShowEditor();
            if (m_editor != null)
            {
                m_editor.MaskBox.Text = e.KeyChar.ToString();
                m_editor.MaskBox.SelectionStart = 1;
                e.Handled = true;
            }
        }

        protected override bool IsInputKey(Keys keyData) =>
            (keyData & Keys.KeyCode) == Keys.Tab && OptionsNavigation.UseTabKey || base.IsInputKey(keyData);
    }
}
