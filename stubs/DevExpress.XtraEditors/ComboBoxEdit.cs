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
