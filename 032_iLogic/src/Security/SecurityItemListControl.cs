using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.iLogic.Core.Security;

namespace iLogic.Security
{
    /// <summary>
    /// One list of the security options: the items that the user accepted in a scope (a path each), which the user
    /// may remove (Delete; Ctrl+Z puts the last removed one back until the list is saved or cleared); an extra button
    /// is for what a kind of list adds (the projects' list adds all projects).
    /// </summary>
    public class SecurityItemListControl : UserControl
    {
        protected DataGridView dataGridView1;
        protected Button extraButton;
        protected ToolTip toolTip1;
        private readonly Stack<AcceptedItem> deletedItems = new Stack<AcceptedItem>();
        private bool loaded;

        public SecurityItemListControl()
        {
            dataGridView1 = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                ReadOnly = true,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoGenerateColumns = false,
            };
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(AcceptedItem.Path), HeaderText = SecurityResources.ItemLocationColumnHeader, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            dataGridView1.KeyDown += DataGridView1_KeyDown;
            dataGridView1.DataSource = new SortableBindingList<AcceptedItem>();
            extraButton = new Button { AutoSize = true, Visible = false };
            toolTip1 = new ToolTip();
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.Add(extraButton);
            Controls.Add(dataGridView1);
            Controls.Add(buttons);
        }

        public AcceptedListScope Scope { get; set; }

        private SortableBindingList<AcceptedItem> Items => (SortableBindingList<AcceptedItem>)dataGridView1.DataSource;

        /// <summary>Reads the scope's items the first time the list is shown.</summary>
        public void LoadDataIfRequired()
        {
            if (loaded || Scope == AcceptedListScope.None)
            {
                return;
            }

            dataGridView1.DataSource = new SortableBindingList<AcceptedItem>(AcceptedRules.GetItems(Scope));
            loaded = true;
        }

        /// <summary>Writes the list back (only a list that was shown can have changed).</summary>
        public void SaveChanges()
        {
            if (loaded)
            {
                AcceptedRules.SetItems(Scope, Items);
                ClearDeletedItemStack();
            }
        }

        protected void ClearDeletedItemStack() => deletedItems.Clear();

        private void RemoveSelected()
        {
            foreach (DataGridViewRow row in dataGridView1.SelectedRows)
            {
                var item = (AcceptedItem)row.DataBoundItem;
                deletedItems.Push(item);
                Items.Remove(item);
            }
        }

        private void DataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                RemoveSelected();
            }
            else if (e.Control && e.KeyCode == Keys.Z && deletedItems.Count > 0)
            {
                Items.Add(deletedItems.Pop());
            }
        }
    }
}
