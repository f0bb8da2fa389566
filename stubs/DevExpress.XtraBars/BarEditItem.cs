// Stand-in for DevExpress WinForms (DevExpress.XtraBars): an editor on a bar: a text box, or a drop-down list of an image combo box's
// items; leaving the editor closes it (HiddenEditor), and its text becomes the value.
namespace DevExpress.XtraBars
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;

    /// <summary>
    /// Stands in for a bar editor with a tool strip text box, or with a drop-down list for an image
    /// combo box, instead of the repository item's own in-place editor that DevExpress hosts. The
    /// list shows its items as plain entries without their images, while the DevExpress image combo
    /// box draws each item's image.
    /// </summary>
    public class BarEditItem : BarItem
    {
        private object m_editValue;
        private ToolStripItem m_editor;
        private bool m_showing;

        public RepositoryItem Edit { get; set; }
        public int Width { get; set; } = 100;
        public bool AutoFillWidth { get; set; }
        public bool VisibleWhenVertical { get; set; }

        public object EditValue
        {
            get => m_editValue;
            set
            {
                if (Equals(value, m_editValue))
                {
                    return;
                }
                m_editValue = value;
                ShowValue();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler EditValueChanged;
        public event ItemClickEventHandler HiddenEditor;

        public void BeginUpdate()
        {
        }

        public void EndUpdate() => ShowValue();

        internal override ToolStripItem CreateToolStripItem()
        {
            if (Edit is RepositoryItemImageComboBox images)
            {
                var combo = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = Width };
                combo.DropDown += (sender, e) => { combo.Items.Clear(); combo.Items.AddRange(images.Items.Cast<object>().ToArray()); ShowValue(); };
                combo.SelectedIndexChanged += (sender, e) => { if (!m_showing && combo.SelectedItem is ImageComboBoxItem item) EditValue = item.Value; };
                m_editor = combo;
            }
            else
            {
                var text = new ToolStripTextBox();
                // WinForms sizes a tool strip text box to its text box's preferred size: at least the item's width here.
                text.TextBox.MinimumSize = new System.Drawing.Size(Width, 0);
                text.Enter += (sender, e) => { if (Manager != null) Manager.ActiveEditItemLink = new BarItemLink(this, false); };
                text.Leave += (sender, e) => CloseEditor();
                text.KeyDown += (sender, e) => Edit?.RaiseKeyDown(text, e);
                text.TextChanged += (sender, e) =>
                {
                    if (!m_showing)
                    {
                        Edit?.RaiseEditValueChanging(text, new ChangingEventArgs(m_editValue, text.Text));
                    }
                };
                m_editor = text;
            }
            ShowEnabled();
            ShowValue();
            return m_editor;
        }

        /// <summary>The editor's text becomes the value; the handlers hear that the editor closed.</summary>
        internal void CloseEditor()
        {
            if (Manager?.ActiveEditItemLink?.Item == this)
            {
                Manager.ActiveEditItemLink = null;
            }
            if (m_editor is ToolStripTextBox text)
            {
                EditValue = text.Text;
            }
            HiddenEditor?.Invoke(this, new ItemClickEventArgs(this));
        }

        protected override void Update()
        {
            base.Update();
            ShowEnabled();
        }

        /// <summary>A disabled text box is read-only (WinForms gives a disabled tool strip text box no width).</summary>
        private void ShowEnabled()
        {
            if (m_editor is ToolStripTextBox text)
            {
                text.ReadOnly = !Enabled;
            }
            else if (m_editor != null)
            {
                m_editor.Enabled = Enabled;
            }
        }

        private void ShowValue()
        {
            m_showing = true;
            try
            {
                if (m_editor is ToolStripComboBox combo)
                {
                    var item = (Edit as RepositoryItemImageComboBox)?.Items.GetItem(m_editValue);
                    if (item != null && !combo.Items.Contains(item))
                    {
                        combo.Items.Add(item);
                    }
                    combo.SelectedItem = item;
                }
                else if (m_editor != null)
                {
                    m_editor.Text = Convert.ToString(m_editValue);
                }
            }
            finally
            {
                m_showing = false;
            }
        }
    }
}
