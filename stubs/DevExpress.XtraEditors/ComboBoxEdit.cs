// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a text editor whose combo button drops down its items (a context menu here).
namespace DevExpress.XtraEditors
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;

    public class ComboBoxEdit : ButtonEdit
    {
        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;

        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemComboBox();

        public ComboBoxEdit()
        {
            Properties.Changed += (sender, e) => MaskBox.ReadOnly = Properties.ReadOnly || Properties.TextEditStyle != TextEditStyles.Standard;
            EditValueChanged += (sender, e) => SelectedIndexChanged?.Invoke(this, System.EventArgs.Empty);
        }

        public event System.EventHandler SelectedIndexChanged;

        /// <summary>The index of the value among the items (-1: none of them).</summary>
        public int SelectedIndex
        {
            get => Properties.Items.IndexOf(EditValue);
            set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null;
        }

        public object SelectedItem
        {
            get => SelectedIndex >= 0 ? EditValue : null;
            set => EditValue = value;
        }

        /// <summary>Raised before the list drops down; cancel keeps it closed.</summary>
        public event CancelEventHandler QueryPopUp;

        public void ShowPopup()
        {
            var query = new CancelEventArgs();
            QueryPopUp?.Invoke(this, query);
            if (query.Cancel || Properties.Items.Count == 0)
            {
                return;
            }
            // The items drop down as a context menu of their texts rather than the DevExpress
            // popup list window.
            var menu = new ContextMenuStrip();
            foreach (object item in Properties.Items)
            {
                object chosen = item;
                menu.Items.Add(System.Convert.ToString(item), null, (sender, e) => EditValue = chosen);
            }
            menu.Show(this, new Point(0, Height));
        }

        protected override void OnButtonClick(EditorButton button)
        {
            base.OnButtonClick(button);
            if (button.Kind == ButtonPredefines.Combo)
            {
                ShowPopup();
            }
        }
    }
}
